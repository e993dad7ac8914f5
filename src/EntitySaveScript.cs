using UnityEngine;

/// <summary>
/// Keeps this object alive across scene loads so the entity persists from editor to level.
/// </summary>
public class EntitySaveScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GameObject.DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }

}
