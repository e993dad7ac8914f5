/*
 * Opening state entered from StateManager.Start; it shows a GuiStateWelcome object and, on Return
 * or a primary mouse button release, moves to StateStoryScreen.
 */
using UnityEngine;

public class StateWelcome : State
{
	protected GuiState mGuiState;
		
	public StateWelcome()
	{
	}
		
	public override void Enter(StateManager state_manager)
	{
		GameObject guiBehaviourObject = new GameObject("StateWelcome");
		mGuiState = guiBehaviourObject.AddComponent<GuiStateWelcome>();
		mGuiState.SetStateManager(state_manager);
	}
	
	public override void Update(StateManager state_manager, float time_step)
	{
		// A key or click release becomes an Exit message, whose handler performs the ChangeState;
		// Exit then destroys the GUI object built in Enter.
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
			state_manager.ChangeState(typeof(StateStoryScreen));
			return true;
		}
		
		return false;
	}
}
