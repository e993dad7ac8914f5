/*
 * Draws the level selection grid, with one fixed-size cell per LevelInfo in the LevelManager's
 * table and columnCount cells per row. Each frame it reads every level's best score from
 * PlayerPrefs and unlocks a level when the one before it has a saved score. The first level is
 * always unlocked, and locked levels are drawn greyed out. Clicking a cell stores that level as
 * current in LevelManager and sends "Exit" to the StateManager.
 */
using UnityEngine;

public class GuiStateLevelSelection : GuiState
{
    public int columnCount = 3;
    public int starSize = 30;

    private GuiManager mGuiManager;
    private LevelManager mLevelManager;

    /// <summary>
    /// Start needs mStateManager, which the creating state sets right after AddComponent.
    /// </summary>
    void Start ()
	{
        mLevelManager = mStateManager.gameObject.GetComponent<LevelManager>(); 
        mGuiManager = mStateManager.gameObject.GetComponent<GuiManager>();
	}

    private void OnGUI()
    {
        int number_of_level = mLevelManager.levelTable.Count;

        int column_increment = 0;
        int levels_managed = 0;

        // Starts true, so the first entry is always unlocked; after that it holds whether the
        // previous level has a saved score.
        bool is_next_level_unlocked = true;
		
        GUI.skin = mGuiManager.guiSkin;

        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));

        GUILayout.FlexibleSpace();

        foreach (LevelInfo level_info in mLevelManager.levelTable)
        {
            // int.MinValue means no score was ever saved for this level name; a score may be negative.
            int best_score = PlayerPrefs.GetInt(level_info.name, int.MinValue);

            // Unlocking only clears isLocked and never sets it again, so a level unlocked earlier,
            // for example by StateGame after finishing the level before it, stays unlocked.
            if (is_next_level_unlocked)
            {
                level_info.isLocked = false;
            }

            if (best_score == int.MinValue)
            {
                is_next_level_unlocked = false;
            }
            else
            {
                is_next_level_unlocked = true;
            }

            // A row opens at its first cell and closes once columnCount cells are placed or the
            // last level is reached. For example, 7 levels with 3 columns give rows of 3, 3 and 1.
            if (column_increment == 0)
            {
                GUILayout.BeginHorizontal();
            }
			
            GUILayout.FlexibleSpace();
			
            if (level_info.isLocked)
            {
                // With GUI disabled, the cell's button and stars draw inactive and ignore clicks;
                // it is re-enabled straight after so later cells are unaffected.
                GUI.enabled = false;
            }

            Rect level_entry_rect = GUILayoutUtility.GetRect(150, 125);

            LevelEntryGui(level_entry_rect, level_info, best_score);

            GUI.enabled = true;

            GUILayout.FlexibleSpace();
			
            column_increment++;
            levels_managed++;

            if (column_increment >= columnCount || levels_managed == number_of_level)
            {
                GUILayout.EndHorizontal();

                column_increment = 0;
            }
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndArea();
    }


    /// <summary>
    /// Draws one level cell: a button covering the given rect minus its bottom 50 pixels, plus a
    /// row of three stars. The star count comes from the best score: 3 at or above
    /// threeStarPartCount, else 2 at or above twoStarPartCount, else 1, and 0 when no score is
    /// saved.
    /// </summary>
    private void LevelEntryGui(Rect area_rect, LevelInfo level_info, int best_score)
    {
        string level_entry_text = level_info.name + "\n";

        float star_offset = starSize / 2.0f;

        float star_y_position = area_rect.center.y + area_rect.height / 2.0f - star_offset;

        Rect button_entry_rect = new Rect(
            area_rect.x,
            area_rect.y,
            area_rect.width,
            area_rect.height - 50);

        int star_count = 0;

        star_y_position = button_entry_rect.center.y + button_entry_rect.height / 2.0f - star_offset;

        // The stars' top is half a star above the button's bottom edge. With a 125-high rect at y
        // 0, the button is 75 high and stars of size 30 start at y 60.
        Rect star_entry_rect = new Rect(
            button_entry_rect.center.x - starSize,
            star_y_position,
            starSize,
            starSize);

        level_entry_text += "Best : ";

        if (best_score != int.MinValue)
        {
            level_entry_text += best_score;

            if (best_score >= level_info.threeStarPartCount)
            {
                star_count = 3;
            }
            else if (best_score >= level_info.twoStarPartCount)
            {
                star_count = 2;
            }
            else
            {
                star_count = 1;
            }

            // Drawing a cell marks the level completed whenever a saved score exists.
            level_info.isCompleted = true;
        }
        else
        {
            level_entry_text += "...";
        }

        // The current level is set before "Exit" is sent because StateGame.Enter reads it from
        // LevelManager to pick the scene to load.
        if (GUI.Button(button_entry_rect, level_info.name))
        {
			mLevelManager.SetCurrentLevel(level_info);
			
            mStateManager.HandleMessage("Exit");
        }

        // Stars fill left to right in copper, silver, gold order, and unearned slots keep the
        // locked texture. For example, star_count 2 draws copper, silver, locked.
        for (int i = 0; i < 3; ++i)
        {
            Texture2D star_texture = mGuiManager.lockedStarTexture;

            if (i < star_count)
            {
                if (i == 0)
                {
                    star_texture = mGuiManager.copperStarTexture;
                }
                else if (i == 1)
                {
                    star_texture = mGuiManager.silverStarTexture;
                }
                else if (i == 2)
                {
                    star_texture = mGuiManager.goldStarTexture;
                }
            }

            GUI.DrawTexture(star_entry_rect, star_texture);

            // Each rect starts one star width to the right of the last. With starSize 30 and a
            // button centred at x 75, the stars start at x 45, 75 and 105.
            star_entry_rect = new Rect(
                star_entry_rect.center.x + star_offset,
                star_y_position,
                starSize,
                starSize);
        }
    }
}
