/*
 * Shows a single Retry button at the bottom centre during play. Pressing it sends "ExitGame", the
 * same message the death trigger sends, which StateGame answers by returning to the editor state.
 */
using UnityEngine;

public class GuiStateGame : GuiState
{
    private void OnGUI()
    {
        GuiManager gui_manager = mStateManager.gameObject.GetComponent<GuiManager>();

        GUI.skin = gui_manager.guiSkin;


        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();

        GUILayout.FlexibleSpace();

        if (GUILayout.Button("Retry", GUILayout.Width(200), GUILayout.Height(50)))
        {
            mStateManager.HandleMessage("ExitGame");
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.Space(10);

        GUILayout.EndArea();
    }
}
