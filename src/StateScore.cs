/*
 * Score screen state: Enter creates a GuiStateScore object and links it to the state manager, Exit
 * destroys that object, and an Exit message moves to StateLevelSelection.
 */
using UnityEngine;

public class StateScore : State
{
	protected GuiState mGuiState;
		
	public StateScore()
	{
	}
		
	public override void Enter(StateManager state_manager)
	{
		GameObject guiBehaviourObject = new GameObject("StateScore");
		mGuiState = guiBehaviourObject.AddComponent<GuiStateScore>();
		mGuiState.SetStateManager(state_manager);
	}
	
	/// <summary>
	/// No per-frame work, so leaving depends on an Exit message reaching HandleMessage.
	/// </summary>
	public override void Update(StateManager state_manager, float time_step)
	{
		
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
