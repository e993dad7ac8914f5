using UnityEngine;

/// <summary>
/// Sits on the StateManager object and keeps the persistent entities: EditorManager sets them, the
/// states and GameManager read them.
/// </summary>
public class EntityManager : MonoBehaviour
{
    public GameObject LevelAnimal;
    public GameObject PersistentGrid;
    public GameObject EditorAnimal;
}
