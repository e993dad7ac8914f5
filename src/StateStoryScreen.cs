/*
 * Story screen state that shows a GuiStateStory object while active and moves on to
 * StateLevelSelection when Return or the primary mouse button is released.
 */
using UnityEngine;

public class StateStoryScreen : State
{
	protected GuiState mGuiState;
		
	public StateStoryScreen()
	{
	}
		
	public override void Enter(StateManager state_manager)
	{
		GameObject guiBehaviourObject = new GameObject("StateStory");
		mGuiState = guiBehaviourObject.AddComponent<GuiStateStory>();
		mGuiState.SetStateManager(state_manager);
	}
	
	public override void Update(StateManager state_manager, float time_step)
	{
		// Input is routed through the manager's HandleMessage rather than ChangeState, so the
		// switch follows the same path as any other Exit message.
		if(Input.GetKeyUp(KeyCode.Return)
			|| Input.GetMouseButtonUp(0))
		{
			state_manager.HandleMessage("Exit");
		}
		
	}
	
	public override void Exit(StateManager state_manager)
	{
		if(mGuiState != null)
		{
			GameObject.Destroy(mGuiState.gameObject);
		}
	}
	
	public override bool HandleMessage(StateManager state_manager, string message)
	{
		
		if(message == "Exit")
		{
			state_manager.ChangeState(typeof(StateLevelSelection));
			return true;
		}
		
		return false;
	}
}
