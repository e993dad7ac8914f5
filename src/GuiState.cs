/*
 * Base for the state screens, holding the StateManager that their buttons send messages to.
 */
using UnityEngine;

public class GuiState : MonoBehaviour
{
    protected StateManager mStateManager;

    public void SetStateManager(StateManager state_manager)
    {
        mStateManager = state_manager;
    }
}
