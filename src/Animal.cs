/*
 * Every frame, turns the main camera's blur on only while no eyes component sits under this
 * object, and puts child jump controllers into game mode while a GameManager exists. Physicalize
 * makes child rigidbodies simulated.
 */
using UnityEngine;

public class Animal : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		BlurEffect blurEffect = Camera.main.GetComponent<BlurEffect>();
		JumpController[] jumpControllers = GetComponentsInChildren<JumpController>();
		if (blurEffect != null) {
			EyesController eyes = GetComponentInChildren<EyesController>();
			blurEffect.enabled = (eyes == null);
		}
			
		if (GameObject.Find("GameManager") != null)
		{
			foreach (JumpController jumpController in jumpControllers)
			{
				jumpController.SetIsInGameMode(true);
			}
		}
	}

	public void Physicalize() {
		Rigidbody[] components = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody component in components) {
			// Bodies are woken so they start moving at once instead of staying asleep.
			component.isKinematic = false;
			component.WakeUp();
		}
	}
}
