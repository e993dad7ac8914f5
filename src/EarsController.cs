using UnityEngine;

public class EarsController : Controller
{
	public float animationFactor = 1;			// Speed of animation
	public float stabilisationPower = 0.01f;	// How much do you wanna be stabilised

	Animation mEarsAnimation;					// Component that gives access to animation system
	AnimationState mEarsAnimationState;

	void Start ()
	{
		mEarsAnimation = GetComponentInChildren<Animation>();
		mEarsAnimationState = mEarsAnimation["Take 001"];
		// Speed 0 freezes the clip; LateUpdate drives it from the tilt.
		mEarsAnimationState.speed = 0;
		mEarsAnimationState.time = Random.value * mEarsAnimationState.length;
		mEarsAnimation.Play();
		mEarsAnimationState.wrapMode = WrapMode.Loop;
	}

	/// <summary>
	/// Turns the part toward world up each frame, and speeds the animation with how tilted it is.
	/// </summary>
	void LateUpdate() {
		if(gameObject.transform.up != Vector3.up) {
			float angle = Vector3.Angle(gameObject.transform.up, Vector3.up);
			// Larger angles and smaller stabilisationPower give a bigger step; values above 1 land
			// straight on up.
			float ratio = Time.deltaTime * (angle / stabilisationPower);
			
			Vector3 target_dir = Vector3.Lerp(gameObject.transform.up, Vector3.up, ratio);

			mEarsAnimationState.speed = Mathf.Min(ratio, 1.0f);

			// The turn toward target_dir is applied on top of the current rotation.
			rigidbody.MoveRotation(Quaternion.FromToRotation(gameObject.transform.up, target_dir) * rigidbody.rotation);
		}
	}
}
