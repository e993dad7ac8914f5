/*
 * Shows the result of a finished level. The score is the level's startScore minus the weightPrice
 * of every Controller on the LevelPersistentAnimal object. If that beats the best stored in
 * PlayerPrefs under the level name, it is saved and a "Best Score Ever !" box appears. The screen
 * also shows a star rating and a Next Level button that sends "Exit".
 */
using UnityEngine;

public class GuiStateScore : GuiState
{
    /// <summary>
    /// Stays true once set, so the banner keeps showing on later frames even though the saved best
    /// then equals the score.
    /// </summary>
    private bool isBestScore;
	
	private void OnGUI()
    {
        GuiManager gui_manager = mStateManager.gameObject.GetComponent<GuiManager>();
        GameObject animal = GameObject.Find("LevelPersistentAnimal");
        GameObject state_manager = GameObject.Find("StateManager");
        LevelManager level_manager = state_manager.GetComponent<LevelManager>();

        LevelInfo level_info = level_manager.GetCurrentLevel();
        
        // Recomputed every frame; for example, startScore 25 with parts priced 5 and 3 gives 17.
        int score = level_info.startScore;

        // Returns int.MinValue when nothing is saved, so any first score counts as a new best.
        int best_score = PlayerPrefs.GetInt(level_info.name, int.MinValue);

        foreach (Controller animal_controller in animal.GetComponentsInChildren<Controller>())
        {
            score -= animal_controller.weightPrice;
        }

        if (best_score < score)
        {
            PlayerPrefs.SetInt(level_info.name, score);
            PlayerPrefs.Save();

            isBestScore = true;
        }

        GUI.skin = gui_manager.guiSkin;

        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();

        GUILayout.FlexibleSpace();
		
        GUILayout.Box("\nScore : " + score, GUILayout.Width(200), GUILayout.Height(50));

        GUILayout.FlexibleSpace();

        // Uses the same thresholds as the level selection stars, but compares them with this run's
        // score rather than the saved best.
        if (score >= level_info.threeStarPartCount)
        {
            GUILayout.Box("\n" + "Three Stars", GUILayout.Width(200), GUILayout.Height(50));
        }
        else if (score >= level_info.twoStarPartCount)
        {
             GUILayout.Box("\n" + "Two Stars", GUILayout.Width(200), GUILayout.Height(50));
        }
        else
        {
             GUILayout.Box("\n" + "One Star", GUILayout.Width(200), GUILayout.Height(50));
        }

        if (isBestScore)
        {
            GUILayout.Space(10);

            GUILayout.Box("Best Score Ever !", GUILayout.Width(200), GUILayout.Height(50));
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();

        GUILayout.FlexibleSpace();

        if (GUILayout.Button("Next Level", GUILayout.Width(200), GUILayout.Height(50)))
        {
			mStateManager.HandleMessage("Exit");
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();

        GUILayout.EndArea();
    }
}
