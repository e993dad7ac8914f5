/*
 * Draws two buttons centred along the bottom of the screen while in the editor state. One sends
 * "ExitLevelSelection" to go back to choosing a level, and the other sends "Exit", which
 * StateEditor turns into a switch to StateGame.
 */
using UnityEngine;

public class GuiStateEditor : GuiState
{
    private void OnGUI()
    {
        GuiManager gui_manager = mStateManager.gameObject.GetComponent<GuiManager>();

        GUI.skin = gui_manager.guiSkin;

        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();

            GUILayout.FlexibleSpace();

            if (GUILayout.Button("Back To Level Selection", GUILayout.Width(180), GUILayout.Height(50)))
            {
				mStateManager.HandleMessage("ExitLevelSelection");
            }

            // A fixed 170-pixel gap keeps the two 180-pixel buttons apart between the flexible
            // spaces.
            GUILayout.Space(170.0f);

            if (GUILayout.Button("Play !", GUILayout.Width(180), GUILayout.Height(50)))
            {
                mStateManager.HandleMessage("Exit");
            }

            GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.Space(10);

        GUILayout.EndArea();
    }
}
