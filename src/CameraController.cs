/*
 * After each frame's movement, places the main camera at cameraDelta from the target's first child
 * and aims it at that child plus lookAtOffset. It does nothing while the target is unset or has no
 * children.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	
	public GameObject cameraTarget;
	public Vector3 cameraDelta = new Vector3(5, 5, -12);
	public Vector3 lookAtOffset = new Vector3(2, 0, 0);

	void Start () {
	
	}

	void LateUpdate() {
		if(cameraTarget != null && cameraTarget.transform.GetChildCount() > 0) {
			Camera.main.transform.position = cameraTarget.transform.GetChild(0).transform.position + cameraDelta;
			Camera.main.transform.LookAt(cameraTarget.transform.GetChild(0).transform.position + lookAtOffset);
		}
	}
}
