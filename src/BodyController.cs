/*
 * Drives a body part's animation from its rigidbody speed. Above walkThreshold it cross-fades into
 * a looping walk clip, and otherwise into a looping idle clip. Each time, the clip starts at a
 * random point so that several parts do not move in step.
 */
using UnityEngine;

public class BodyController : Controller
{
	public float walkThreshold = 15f;		// How much velocity should we have before we change state?
	public float blendTime = 0.2f;			// How much blendtime?

	/// <summary>
	/// Starts as null, so the first Update never matches either state and always cross-fades into
	/// one. After that, a clip restarts only when the state changes.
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
