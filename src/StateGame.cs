/*
 * Play state: Enter tells the EditorManager to quit the editor and loads the scene named after the
 * current level. The first Update then creates the Retry screen and starts looping the
 * StateManager's music. Later updates find the scene's GameManager and enable the animal's
 * controls. Exit removes the screen and the audio source and disables controls.
 */
using UnityEngine;

public class StateGame : State
{
    protected GuiState mGuiState;
    private AudioSource mAudioSource;

    private GameManager mGameManager;

    public override void Enter(StateManager state_manager)
    {
        GameObject.Find("EditorManager").GetComponent<EditorManager>().QuitEditor();

        mGuiState = null;

        LevelManager level_manager = GameObject.Find("StateManager").GetComponent<LevelManager>();

        LevelInfo current_level = level_manager.GetCurrentLevel();

        // Needs a current level, which the level selection screen sets before sending "Exit".
        Application.LoadLevel(current_level.name);
    }

    public override void Update(StateManager state_manager, float time_step)
    {
        if (mGuiState == null)
        {
            GameObject gui_state_game_object = new GameObject("StateGame");
            mGuiState = gui_state_game_object.AddComponent<GuiStateGame>();
            mGuiState.SetStateManager(state_manager);

            mAudioSource = state_manager.gameObject.GetComponent<AudioSource>();

            if (mAudioSource == null)
            {
                mAudioSource = state_manager.gameObject.AddComponent<AudioSource>();
            }

            mAudioSource.clip = state_manager.music;
            mAudioSource.loop = true;
            mAudioSource.Play();
        }

        // The GameManager is found on the first frame it exists, and from the next frame on,
        // controls are enabled in every Update.
        if(mGameManager == null && GameObject.Find("GameManager") != null)
        {
            mGameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        }
        else if(mGameManager != null)
        {
            mGameManager.SetAreControlsEnabled(true);
        }
    }

    public override void Exit(StateManager state_manager)
    {
        if (mGuiState != null)
            GameObject.Destroy(mGuiState.gameObject);

        // This destroys only the AudioSource component, not the StateManager object, so a later
        // Update adds a new one.
        if (mAudioSource != null)
            GameObject.Destroy(mAudioSource);
		
        if(mGameManager != null)
        {
            mGameManager.SetAreControlsEnabled(false);
        }
    }

    public override bool HandleMessage(StateManager state_manager, string message)
    {
        if (message == "ExitGame")
        {
            state_manager.ChangeState(typeof(StateEditor));
            return true;
        }

        if (message == "ExitScore")
        {
            LevelManager level_manager = state_manager.gameObject.GetComponent<LevelManager>();
            bool unlock_level = false;

            LevelInfo current_level_info = level_manager.GetCurrentLevel();
            current_level_info.isCompleted = true;

            // Walks the table up to the current level, unlocks the entry right after it, then
            // stops; if the current level is last, nothing is unlocked. The comparison is by
            // reference, so the current level must be an object from levelTable.
            foreach (LevelInfo level_info in level_manager.levelTable)
            {
                if(unlock_level)
                {
                    level_info.isLocked = false;
                    unlock_level = false;

                    break;
                }
                
                if(level_info == level_manager.GetCurrentLevel())
                {
                    unlock_level = true;
                }
            }
        
            state_manager.ChangeState(typeof(StateScore));

            return true;
        }

        return false;
    }
}
