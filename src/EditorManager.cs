/*
 * Sets up the part editor and hands the finished animal to the level. On the first entry, it
 * clones the scene grid and animal into persistent objects that survive level loads. It registers
 * them with an EntityManager when a StateManager exists and drops a copy of the eyes onto the
 * grid. Every entry points all EditorItems at the persistent grid, hides the scene originals and
 * shows the persistent copies. QuitEditor builds joints and clones the edited animal into a level
 * animal. It strips editor-only pieces, hides the editor objects and, without a StateManager,
 * loads the level itself.
 */
using UnityEngine;

public class EditorManager : MonoBehaviour {
	public EditorGrid sceneGrid;
	public Animal sceneAnimal;
	public EyesController eyes;

	/// <summary>
	/// Static, so these survive scene reloads and are shared by every EditorManager. A null
	/// persistentGrid marks the first entry in this run.
	/// </summary>
	static GameObject persistentGrid;
	static GameObject levelPersistentAnimal;
	static GameObject editorPersistentAnimal;

	[SerializeField]
	string _levelToLoad;

	GameObject mStateManagerGameObject;

	void Start() {
		mStateManagerGameObject = GameObject.Find("StateManager");

		if(!sceneGrid) {
			throw new System.Exception("Missing grid");
		}
		
		if(!sceneAnimal) {
			throw new System.Exception("Missing animal");
		}

		bool new_animal_created = persistentGrid == null;

		if(new_animal_created && !persistentGrid) {
			persistentGrid = (GameObject)Instantiate(sceneGrid.gameObject);
			persistentGrid.name = "PersistentGrid";
			DontDestroyOnLoad(persistentGrid);

			if(mStateManagerGameObject != null) {
				EntityManager entity_manager = mStateManagerGameObject.GetComponent<EntityManager>();
				entity_manager.PersistentGrid = persistentGrid;
			}
		}

		foreach(EditorItem i in FindObjectsOfType(typeof(EditorItem)) as EditorItem[]) {
			i.grid = persistentGrid.GetComponent<EditorGrid>();
		}

		if(new_animal_created) {
			editorPersistentAnimal = (GameObject)Instantiate(sceneAnimal.gameObject);
			editorPersistentAnimal.name = "EditorPersistentAnimal";
			// Places the animal below the grid by the grid's height times its y scale. For
			// example, a height of 4 and a scale of 2 put it 8 units down.
			editorPersistentAnimal.transform.position = sceneGrid.gameObject.transform.position - sceneGrid.height * Vector3.up * sceneGrid.transform.localScale.y;
			DontDestroyOnLoad(editorPersistentAnimal);

			if(mStateManagerGameObject != null) {
				EntityManager entity_manager = mStateManagerGameObject.GetComponent<EntityManager>();
				entity_manager.EditorAnimal = editorPersistentAnimal;
			}


			if(eyes) {
				GameObject newEyes = (GameObject)Instantiate(eyes.gameObject);
				EditorItem item = newEyes.GetComponent<EditorItem>();
				item.inStore = false;
				DontDestroyOnLoad(item);
				persistentGrid.GetComponent<EditorGrid>().OnDrop(item, true);
			}
		}

		// Removes the level copy made by a previous QuitEditor, so returning to the editor leaves
		// only the editor animal.
		if(levelPersistentAnimal) {
			Destroy(levelPersistentAnimal);
		}

		sceneGrid.gameObject.SetActive(false);
		sceneAnimal.gameObject.SetActive(false);
		persistentGrid.SetActive(true);
		editorPersistentAnimal.SetActive(true);
		
		// All fixed joints (which are probably all joints, except for the eyes) are destroyed in the editor
		foreach(FixedJoint i in editorPersistentAnimal.GetComponentsInChildren<FixedJoint>()) {
			DestroyImmediate(i);
		}
	}

	void OnGUI() {
		if(mStateManagerGameObject == null) {
			// The 100 by 50 button is centred at four fifths of the screen width, 60 pixels above
			// the bottom edge. It appears only when there is no StateManager.
			if(GUI.Button(new Rect(4 * Camera.main.GetScreenWidth() / 5 - 50, Camera.main.GetScreenHeight() - 60, 100, 50), "LoadLevel")) {
				QuitEditor();
			}
		}
	}

	public void QuitEditor() {
		// Joints and stitches are built on the editor animal before cloning, so the level copy
		// carries them. The editor animal's fixed joints and stitch objects are then removed so it
		// stays free to edit.
		persistentGrid.GetComponent<EditorGrid>().CreateJointsAndStitches(editorPersistentAnimal);

		levelPersistentAnimal = (GameObject)Instantiate(editorPersistentAnimal.gameObject);
		levelPersistentAnimal.name = "LevelPersistentAnimal";
		DontDestroyOnLoad(levelPersistentAnimal);
		
		if(mStateManagerGameObject != null) {
			EntityManager entity_manager = mStateManagerGameObject.GetComponent<EntityManager>();
			entity_manager.LevelAnimal = levelPersistentAnimal;
		}

		levelPersistentAnimal.SetActive(true);
		// Enables every script on the level copy, then removes its EditorItems so its pieces can
		// no longer be dragged.
		foreach(MonoBehaviour i in levelPersistentAnimal.GetComponentsInChildren<MonoBehaviour>()) {
			i.enabled = true;
		}
		foreach(FixedJoint i in editorPersistentAnimal.GetComponentsInChildren<FixedJoint>()) {
			Destroy(i);
		}
		foreach(Transform part in editorPersistentAnimal.transform) {
			foreach(Transform child in part) {
				GameObject go = child.gameObject;
				if(go.name.Contains("Stitches")) {
					Destroy(go);
				}
			}
		}
		foreach(EditorItem i in levelPersistentAnimal.GetComponentsInChildren<EditorItem>()) {
			Destroy(i);
		}
		persistentGrid.SetActive(false);
		editorPersistentAnimal.SetActive(false);

		// With a StateManager present, loading the level is left to that object.
		if(mStateManagerGameObject == null) {
			Application.LoadLevel(_levelToLoad);
		}
	}
}
