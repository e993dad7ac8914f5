/*
 * Shows a QuitLevel button that loads the Editor scene, but only when the scene runs without a
 * StateManager object.
 */
using UnityEngine;

public class QuitLevelTest : MonoBehaviour
{
    void OnGUI()
    {
        GameObject state_manager_game_object = GameObject.Find("StateManager");

        if (state_manager_game_object == null &&
            GUI.Button(new Rect(0, 0, 100, 100), "QuitLevel"))
        {
            Application.LoadLevel("Editor");
        }
    }
}
