/*
 * Runs when the level scene starts: it takes the level animal from the StateManager's
 * EntityManager, moves it to the start marker, points the main camera at it and calls Physicalize
 * on its Animal. SetAreControlsEnabled forwards a flag to every Controller under that animal, and
 * StateGame calls it while playing and when leaving.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GameObject startPosition;
    public GameObject endPosition;

    private GameObject mAnimal;

    // Use this for initialization
    void Start()
    {
        if (!startPosition)
        {
            throw new System.Exception("Missing startPosition");
        }

        if (!endPosition)
        {
            throw new System.Exception("Missing endPosition");
        }

        GameObject sm = GameObject.Find("StateManager");

        mAnimal = sm.GetComponent<EntityManager>().LevelAnimal;

        if (mAnimal != null)
        {
            mAnimal.SetActive(true);

            mAnimal.transform.localPosition = Vector3.zero;
            mAnimal.transform.position = startPosition.transform.position;

            Camera.main.GetComponent<CameraController>().cameraTarget = mAnimal;

            mAnimal.GetComponent<Animal>().Physicalize();
        }
    }

    /// <summary>
    /// mAnimal is only set in Start, so Start must have run and found a level animal before this is
    /// called.
    /// </summary>
    public void SetAreControlsEnabled(bool are_controls_enabled)
    {
        foreach (Controller controller in mAnimal.GetComponentsInChildren<Controller>())
        {
            controller.SetAreControlsEnabled(are_controls_enabled);
        }
    }
}
