using UnityEngine;

/// <summary>
/// Holds the shared skin and star textures that the GUI states read from the StateManager object.
/// </summary>
public class GuiManager : MonoBehaviour
{
    public GUISkin guiSkin;

    public Texture2D goldStarTexture;
    public Texture2D silverStarTexture;
    public Texture2D copperStarTexture;
    public Texture2D lockedStarTexture;

    public GameObject levelEntryPrefab;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}  
