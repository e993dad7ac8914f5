/*
 * Shows the level preview screen with one centred button that sends "Exit" to the StateManager to
 * leave the preview. Its skin comes from the GuiManager cached in Start, so SetStateManager must
 * already have been called by then.
 */
using UnityEngine;

public class GuiStateLevelVisualisation : GuiState
{
    private GuiManager mGuiManager;
    
    // Use this for initialization
    void Start ()
    {
		mGuiManager = mStateManager.gameObject.GetComponent<GuiManager>();
    }
    
    private void OnGUI()
    {
        GUI.skin = mGuiManager.guiSkin;
		
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
		
        GUILayout.FlexibleSpace();
		
        GUILayout.BeginHorizontal();
		
        GUILayout.FlexibleSpace();
		
        if (GUILayout.Button("Build up your creature !", GUILayout.Width(200), GUILayout.Height(50)))
        {
            mStateManager.HandleMessage("Exit");
        }
		
        GUILayout.FlexibleSpace();
		
        GUILayout.EndHorizontal();
		
        GUILayout.FlexibleSpace();
		
        GUILayout.EndArea();	
    }
}
