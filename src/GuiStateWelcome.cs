/*
 * Fills the screen with the StateManager's welcomeScreen texture, scaled and cropped to cover it.
 * The lookup repeats each frame until a texture is found.
 */
using UnityEngine;

public class GuiStateWelcome : GuiState
{
    Texture2D welcome_screen;

    private void OnGUI()
    {
        if (welcome_screen == null)
        {
            welcome_screen = GameObject.Find("StateManager").GetComponent<StateManager>().welcomeScreen;
        }
        
        if (welcome_screen != null)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), welcome_screen, ScaleMode.ScaleAndCrop);
        }
    }
}
