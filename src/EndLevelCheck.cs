using UnityEngine;

/// <summary>
/// Entering this trigger finishes the level; without a StateManager nothing happens.
/// </summary>
public class EndLevelCheck : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        GameObject state_manager = GameObject.Find("StateManager");

        if (state_manager != null)
        {
            StateManager state = state_manager.GetComponent<StateManager>();

            state.HandleMessage("ExitScore");
        }
    }
}
