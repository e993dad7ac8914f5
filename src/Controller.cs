using UnityEngine;

/// <summary>
/// Base for creature parts; controls stay off until SetAreControlsEnabled(true).
/// </summary>
public class Controller : MonoBehaviour
{
	protected bool mAreControlsEnabled = false;		// Are controls enabled?

	public int weightPrice = 1;						// How much will this cost on the battle station?

	public void SetAreControlsEnabled(bool are_controls_enabled) {
		mAreControlsEnabled = are_controls_enabled;
	}
}
