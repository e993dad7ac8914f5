/*
 * Whenever any collider enters this trigger, it sends "ExitGame" to the StateManager. If no
 * StateManager object exists, it loads the Editor scene instead.
 */
using UnityEngine;

public class DeathLevelCheck : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        GameObject state_manager = GameObject.Find("StateManager");

        if (state_manager != null)
        {
            StateManager state = state_manager.GetComponent<StateManager>();

            state.HandleMessage("ExitGame");
        }
        else
        {
            Application.LoadLevel("Editor");
        }
    }
}
