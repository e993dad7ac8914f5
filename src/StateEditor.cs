/*
 * Editor state: Enter loads the Editor scene, and the next Update creates the GuiStateEditor
 * screen. Exit destroys that screen and hides the EntityManager's persistent grid and editor
 * animal. "Exit" leads to StateGame and "ExitLevelSelection" to StateLevelSelection.
 */
using UnityEngine;

public class StateEditor : State
{
    protected GuiState mGuiState;

    private GameObject mPersistentGrid;
	private GameObject mEditorPersistentAnimal;
	
    public override void Enter(StateManager state_manager)
    {
        Application.LoadLevel("Editor");
        // The screen is built in a later Update, so it belongs to the newly loaded scene rather
        // than the one being replaced.
        mGuiState = null;
    }

    public override void Update(StateManager state_manager, float time_step)
    {
        if (mGuiState == null)
        {
            GameObject gui_state_gameobject = new GameObject("StateEditor");
            mGuiState = gui_state_gameobject.AddComponent<GuiStateEditor>();
            mGuiState.SetStateManager(state_manager);
        }
    }

    public override void Exit(StateManager state_manager)
    {
        if (mGuiState != null)
            GameObject.Destroy(mGuiState.gameObject);

        EntityManager entity_manager = state_manager.gameObject.GetComponent<EntityManager>();

        if (entity_manager.PersistentGrid != null)
        {
            entity_manager.PersistentGrid.SetActive(false);
        }

        if (entity_manager.EditorAnimal != null)
        {
            entity_manager.EditorAnimal.SetActive(false);
        }
    }

    public override bool HandleMessage(StateManager state_manager, string message)
    {
        if (message == "Exit")
        {
            state_manager.ChangeState(typeof(StateGame));
            return true;
        }

        if (message == "ExitLevelSelection")
        {
            state_manager.ChangeState(typeof(StateLevelSelection));
            return true;
        }

        return false;
    }
}
