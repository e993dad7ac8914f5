using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holding the up arrow pushes along the part's up axis for up to jumpMaxForceTime seconds, with
/// force shrinking over time.
/// </summary>
public class JumpController : Controller
{
	public float heroJumpForce = 1000;		// How much force you have when jumping (unit: Newton)
	public float jumpMaxForceTime = 3;		// How much time can you push
	public float jumpCoolDown = 5;			// How much time should you wait between each jump
	public float jumpExhaustion = 100;		// How much force should you remove per sec to simulate exhaustion

	public ParticleSystem fartParticleSystem;
	public ParticleSystem fartDirectionEditorParticleSystem;
	public List<AudioClip> fartSoundTable = new List<AudioClip>();

	AudioSource mAudioSource;
	
	AnimationState mFartAnimationState;
	Animation mFartAnimation;

	float mJumpStartTime = -1;
	float mLastJumpEndTime = -1;

	void Start ()
	{
		mFartAnimation = GetComponentInChildren<Animation>();
		mAudioSource = GetComponentInChildren<AudioSource>();
		mFartAnimationState = mFartAnimation["Take 001"];
		mFartAnimationState.time = 0;
	}

	public void SetIsInGameMode(bool is_in_game_mode) {
		if(is_in_game_mode) {
			Destroy(fartDirectionEditorParticleSystem);
		}
	}

	void Update ()
	{
		if (mAreControlsEnabled) {
			float timeSinceLastJump = Time.time - mLastJumpEndTime;
			// A jump starts only when no fart animation plays, the cooldown has passed and no jump
			// is ongoing.
			if(Input.GetKeyDown(KeyCode.UpArrow) && !mFartAnimation.isPlaying && jumpCoolDown <= timeSinceLastJump && mJumpStartTime <= mLastJumpEndTime) {
				// Start play animation and particle system
				int index = Mathf.RoundToInt(Random.value * (fartSoundTable.Count - 1));
				mFartAnimation.Play();
				fartParticleSystem.Play();
				mAudioSource.clip = fartSoundTable[index];
				mAudioSource.Play();

				// Record time
				mJumpStartTime = Time.time;
			}
			
			if(Input.GetKey(KeyCode.UpArrow) && mJumpStartTime >= mLastJumpEndTime) {
				// If key is still pressed, check time elapsed
				float timeElapsedSinceJump = Time.time - mJumpStartTime;
				// Should we keep pushing?
				if(timeElapsedSinceJump < jumpMaxForceTime) {
					// Get up
					Vector3 jumpDir = gameObject.transform.up * gameObject.transform.localScale.y;
					// With defaults, after 2 seconds the force is 1000 - 100*2 = 800; it never
					// goes negative.
					gameObject.rigidbody.AddForce(jumpDir * Mathf.Max(0, heroJumpForce - jumpExhaustion * timeElapsedSinceJump) * Time.deltaTime); // hop
				} else {
					// Setting the end time ends pushing even while the key stays held.
					mLastJumpEndTime = Time.time;

					if(fartParticleSystem != null) {
						fartParticleSystem.Stop();
					}
				}
			}
			
			if(Input.GetKeyUp(KeyCode.UpArrow) && mJumpStartTime > mLastJumpEndTime) {
				// If key has been lifted up, stop recording time
				mLastJumpEndTime = Time.time;
				
				// Stop the particle system
				fartParticleSystem.Stop();
			}
		}
	}
}
