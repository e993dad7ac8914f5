/*
 * Drives a walking body part from the horizontal input axis. While the part has a parent and
 * stands on ground, it pushes its rigidbody along its own right axis and scales the walk animation
 * and step sounds with the resulting speed. In the air, the animation runs at full speed with
 * input or holds still without it. All of this is gated by mAreControlsEnabled from Controller,
 * and the animation stops when that flag is false.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovementController : Controller
{
    public List<AudioClip> stepSoundTable;
    public float heroSpeed = 1000;
	public float animationVelocityRatio = 8;
	public float maxAnimatedVelocity = 0.1f;
	
	public float isGroundedMaxheight = 0.5f;
	
	private AudioSource mAudioSource;
	
	private AnimationState mWalkAnimationState;
	private Animation mWalkAnimation;
	
	private float mCurrentHorizontalSpeed;

	void Start ()
	{
		mWalkAnimation =  GetComponentInChildren<Animation>();
        mWalkAnimation.Play();
		
        mWalkAnimationState = mWalkAnimation["Take 001"];
	    // A random start time keeps several walking parts out of step, and speed 0 holds the pose
	    // until movement begins.
	    mWalkAnimationState.time = Random.value * mWalkAnimationState.length;
		mWalkAnimationState.speed = 0.0f;
		
        mAudioSource = GetComponentInChildren<AudioSource>();
	}

	void Update ()
	{
	    if (mAreControlsEnabled)
        {
			float horizontal = Input.GetAxis("Horizontal");
			
            // Force animation to be playing
		    mWalkAnimation.Play();
			
	        // Parts without a parent get no force, speed or sound changes here.
	        if (transform.parent != null)
	        {
				// grounded things
				if (GetIsGrounded ())
				{					
					BrainController brain = transform.parent.gameObject.GetComponentInChildren<BrainController> ();
					
					// Get what is the current right most handle vector
					Vector3 right = gameObject.transform.right;

					if (horizontal != 0)
					{
						// Force is applied only when the input's sign matches the facing given by
						// the sign of localScale.x. For example, scale x of -1 with input 0.5
						// gives no force.
						if (Mathf.Sign(gameObject.transform.localScale.x) == Mathf.Sign(horizontal))
						{
						    Vector3 force = right * horizontal * Time.deltaTime * heroSpeed;
                        
						    gameObject.rigidbody.AddForce (force);
						}
					}

					// Adjust speed based on velocity
					Vector3 resultantVelocity = this.rigidbody.velocity;
					// Animation speed is the velocity magnitude divided by animationVelocityRatio,
					// capped at 1. With the default ratio of 8, a speed of 4 plays at half speed.
					float animationSpeed = Mathf.Min (resultantVelocity.magnitude / animationVelocityRatio, 1.0f);
				
					mWalkAnimationState.speed = animationSpeed;
					
					if (mWalkAnimation.isPlaying && mWalkAnimationState.speed > 0)
					{
						if (!mAudioSource.isPlaying)
						{
							// Picks a random index from 0 to Count - 1. A new clip only starts
							// once the previous one has stopped playing.
							int stepSoundIndex = Mathf.RoundToInt (Random.value * (stepSoundTable.Count - 1));
	
							mAudioSource.clip = stepSoundTable[stepSoundIndex];
							
							mAudioSource.Play();
						}
					}
					else
					{
						mAudioSource.Stop();
					}

					if (mAudioSource.clip != null)
					{
						// Volume and pitch both scale with animation speed and with the ratio of
						// clip length to walk cycle length.
						float soundRate = animationSpeed * (mAudioSource.clip.length / mWalkAnimationState.length);
						// arbitrary
						soundRate *= 2;
						mAudioSource.volume = soundRate;
						mAudioSource.pitch = soundRate;
					}
					
					// These corrections apply only when no BrainController is found on the parent
					// or its children.
					if (brain == null)
					{
						// Prevent inexplicable jerks
						if (Mathf.Sign(gameObject.transform.localScale.x) != Mathf.Sign(gameObject.rigidbody.velocity.x))
						{
							// Horizontal velocity pointing against the facing is zeroed, and the
							// speed saved in LateUpdate is cleared so it is not restored below.
							Vector3 fixedVelocity = gameObject.rigidbody.velocity;
							fixedVelocity.x = 0;
							gameObject.rigidbody.velocity = fixedVelocity;
							mCurrentHorizontalSpeed = 0.0f;
						} 

						if (!gameObject.rigidbody.isKinematic && mCurrentHorizontalSpeed != 0.0f)
						{
							// Restore the horizontal speed saved in LateUpdate
							if (Mathf.Abs (gameObject.rigidbody.velocity.x) < Mathf.Abs (mCurrentHorizontalSpeed))
							{
								// Only raises the magnitude back to last frame's x speed and never
								// lowers it. For example, a saved 3 with a current 2 gives 3.
								Vector3 fixedVelocity = gameObject.rigidbody.velocity;
								fixedVelocity.x = mCurrentHorizontalSpeed;
								gameObject.rigidbody.velocity = fixedVelocity;								
							}
						}
					}
				}
				else
				{
					if (horizontal != 0)
					{
					    mWalkAnimationState.speed = 1.0f;
					}
					else
					{
						mWalkAnimationState.speed = 0.0f;
					}
						
					mAudioSource.Stop();
				}
	        }
        }
		else
		{
			mWalkAnimation.Stop();			
		}
	}
		
	/// <summary>
	/// Casts a ray of length isGroundedMaxheight down the object's local down axis and reports true
	/// if any hit object is tagged "Ground".
	/// </summary>
	private bool GetIsGrounded()
	{
		bool grounded = false;
		
		RaycastHit[] hits = Physics.RaycastAll(gameObject.transform.position, -gameObject.transform.up, isGroundedMaxheight);
		foreach (RaycastHit hit in hits)
		{
			if (hit.collider.gameObject.tag == "Ground")
			{
				grounded = true;
				break;				
			}
		}

		return grounded;
	}
	
	private void LateUpdate()
	{
		// Save the horizontal speed for the next update
		mCurrentHorizontalSpeed = this.gameObject.rigidbody.velocity.x;
	}
}
