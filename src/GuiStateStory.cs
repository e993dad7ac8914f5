/*
 * Fills the screen with the StateManager's storyScreen texture, scaled and cropped to cover it.
 * The lookup repeats each frame until a texture is found.
 */
using UnityEngine;

public class GuiStateStory : GuiState
{
    private Texture2D story_screen;

    private void OnGUI()
    {
        if (story_screen == null)
        {
            story_screen = GameObject.Find("StateManager").GetComponent<StateManager>().storyScreen;
        }

        if (story_screen != null)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), story_screen, ScaleMode.ScaleAndCrop);
        }
    }
}
