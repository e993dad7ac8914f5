/*
 * Runs the same speed-driven walk and idle switching as the body controller for the eyes. Speed
 * above walkThreshold cross-fades to a looping walk clip, and anything else to a looping idle
 * clip, each started at a random time.
 */
using UnityEngine;

public class EyesController : Controller
{
	public float walkThreshold = 15f;		// How much velocity should we have before we change state?
	public float blendTime = 0.2f;			// How much blendtime?

	/// <summary>
	/// Null until the first Update, so the first frame always selects a state. Clips restart only
	/// on a change of state.
	/// </summary>
	string mCurrentState;

	Animation mAnimation;

	AnimationState mWalkAnimation;
	AnimationState mIdleAnimation;

	void Start ()
	{
		mAnimation = GetComponentInChildren<Animation>();
		mWalkAnimation = mAnimation["walk"];
		mWalkAnimation.time = Random.value * mWalkAnimation.length;
		mIdleAnimation = mAnimation["idle"];
		mIdleAnimation.time = Random.value * mIdleAnimation.length;
	}

	void Update ()
	{
		if(rigidbody.velocity.magnitude > walkThreshold) {
			if(mCurrentState != "walk") {
				mWalkAnimation.time = Random.value * mWalkAnimation.length;
				mWalkAnimation.wrapMode = WrapMode.Loop;
				mAnimation.CrossFade("walk", blendTime);
				mCurrentState = "walk";
			}
		} else {
			if(mCurrentState != "idle") {
				mIdleAnimation.time = Random.value * mIdleAnimation.length;
				mAnimation.CrossFade("idle", blendTime);
				mIdleAnimation.wrapMode = WrapMode.Loop;
				mCurrentState = "idle";
			}
		}
	}
}
