/*
 * Level selection state: Enter loads the Empty scene, the next Update creates the
 * GuiStateLevelSelection screen, and Exit destroys it. "Exit", sent when a level is clicked after
 * it has been made current, moves on to StateLevelVisualisation. Any other message returns false.
 */
using UnityEngine;

public class StateLevelSelection : State
{
    protected GuiState mGuiState;

    public override void Enter(StateManager state_manager)
    {
        Application.LoadLevel("Empty");
        mGuiState = null;
    }

    public override void Update(StateManager state_manager, float time_step)
    {
        if (mGuiState == null)
        {
            GameObject gui_state_gameobject = new GameObject("StateLevelSelection");
            mGuiState = gui_state_gameobject.AddComponent<GuiStateLevelSelection>();
            mGuiState.SetStateManager(state_manager);
        }
    }

    public override void Exit(StateManager state_manager)
    {
        if (mGuiState != null)
            GameObject.Destroy(mGuiState.gameObject);
    }

    public override bool HandleMessage(StateManager state_manager, string message)
    {
        if (message == "Exit")
        {
            state_manager.ChangeState(typeof(StateLevelVisualisation));
            return true;
        }
		
		return false;
    }
}
