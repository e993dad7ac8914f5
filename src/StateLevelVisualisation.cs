/*
 * Game state that loads the current level's scene by name on entry, then on its first Update
 * builds a GuiStateLevelVisualisation object and removes any leftover LevelPersistentAnimal
 * object; an Exit message returns to StateEditor.
 */
using UnityEngine;

public class StateLevelVisualisation : State
{
	protected GuiState mGuiState;
		
	public StateLevelVisualisation()
	{
	}
		
	public override void Enter(StateManager state_manager)
	{
		// Cleared so that the first Update after each entry builds a fresh GUI object.
		mGuiState = null;
		
		// Level
		LevelManager level_manager = GameObject.Find("StateManager").GetComponent<LevelManager>();
		LevelInfo level_info = level_manager.GetCurrentLevel();
		
		Application.LoadLevel(level_info.name);
	}
	
	public override void Update(StateManager state_manager, float time_step)
	{
		// Runs once per entry, because mGuiState stays non-null until the next Enter clears it.
		if(mGuiState == null)
		{
			GameObject guiBehaviourObject = new GameObject("StateLevelSelection");
			
			mGuiState = guiBehaviourObject.AddComponent<GuiStateLevelVisualisation>();
			mGuiState.SetStateManager(state_manager);
			
			GameObject persist = GameObject.Find("LevelPersistentAnimal");
			if(persist != null)
			{
				GameObject.Destroy(persist);
			}

		}
	}
	
	public override void Exit(StateManager state_manager)
	{
		// Null when Exit comes before the first Update, so no GUI object exists yet.
		if(mGuiState != null)
		{
			GameObject.Destroy(mGuiState.gameObject);
		}
	}
	
	public override bool HandleMessage(StateManager state_manager, string message)
	{
		
		if(message == "Exit")
		{
			state_manager.ChangeState(typeof(StateEditor));
			return true;
		}
		
		return false;
	}
}
