using UnityEngine;

/// <summary>
/// A sucker part: casts right, moves toward the nearest hit and sticks while the down arrow is
/// held.
/// </summary>
public class MouthController : Controller
{
	private enum State {
		Free,
		Failed,
		Snapping,
		Snapped,
		Release
	}

	public float walkThreshold = 15f;		// How much velocity should we have before we change state?
	public float blendTime = 0.2f;			// How much blendtime?

	public float snapDistance = 3f;			// Distance around where we can hook
	public float snapMargin = 1.1f;			// Distance from the hooked surface
	public float snapSpeed = 5f;			// How fast shall we be snapped?

	public float ejectForce = 1000f;		// How fast will we be ejected

	public AudioClip ventouseFail;
	public AudioClip ventouseRelease;
	public AudioClip ventouseGrab;

	Animation mAnimation;
	AudioSource mAudioSource;

	Vector3 snapDirection;
	float distanceToSnapPos;

	float snapDistanceTravelled;

	State state;

	void Start () {
		mAnimation = GetComponentInChildren<Animation>();
		mAudioSource = GetComponent<AudioSource>();
	}

	bool CanSnap() {
		// Snapping can restart from Failed or Release before their animation ends.
		return state == State.Free || state == State.Failed || state == State.Release;
	}

	void Update ()
	{
		if(mAreControlsEnabled) 
		{
			// Walk or whatever in free mode
			if(state == State.Free) 
			{
				if(rigidbody.velocity.magnitude > walkThreshold) {
					mAnimation.CrossFade("walk", blendTime);
				} else {
					mAnimation.CrossFade("idle", blendTime);
				}
			}
			
			// If key is down start stick mode
			if(CanSnap() && Input.GetKeyDown(KeyCode.DownArrow)) {
				Ray r = new Ray(transform.position, transform.right);
				RaycastHit[] hits = Physics.RaycastAll(r, snapDistance);
				if(hits.Length > 0) {
					RaycastHit toSnap = new RaycastHit();
					bool found = false;
					float minDistance = float.MaxValue;
					// Find the closest point in the hooked object, it will be the one to snap
					foreach(RaycastHit hit in hits) {
						// The ray starts inside this part, so its own collider is skipped.
						if(hit.collider.gameObject == gameObject)
							continue;
						
						if(hit.distance < minDistance) {
							toSnap = hit;
							minDistance = hit.distance;
							found = true;
						}
					}
					
					if(found) {
						mAnimation.CrossFade("ventouse", blendTime);
						mAudioSource.PlayOneShot(ventouseGrab);
						// Stores the ray direction; the hit point itself is not used, only its
						// distance.
						snapDirection = r.direction;
						distanceToSnapPos = toSnap.distance;
						snapDistanceTravelled = 0;
						// Kinematic so physics does not fight the scripted move toward the
						// surface.
						rigidbody.isKinematic = true;
						state = State.Snapping;
						print("snapping!");
					}
				}
				
				if(state != State.Snapping) {
					mAnimation.CrossFade("ventouse_fail", blendTime);
					mAudioSource.PlayOneShot(ventouseFail);
					state = State.Failed;
				}
			}
			
			// If we are running, disable gravity on the rigid body
			// Keep moving forward until inanimated object is hit
			// Stop animation
			// Release on key release
			if(state == State.Snapping) {
				float movement = snapSpeed * Time.deltaTime;
				// Stops snapMargin short of the hit; with a hit at 3 and margin 1.1 the part moves
				// 1.9.
				float maxDistance = distanceToSnapPos - snapMargin;
				
				if(snapDistanceTravelled + movement > maxDistance) {
					// Clamps the last step so the travelled distance lands exactly on maxDistance.
					movement = maxDistance - snapDistanceTravelled;
					state = State.Snapped;
					print("Snapped!");
				}
				
				snapDistanceTravelled += movement;
				
				// Moves in world space, as the snap direction and distance are world-space.
				transform.position += snapDirection * movement;
			}
			
			
			// Released or snapping, allow breaking
			if(state == State.Snapping || state == State.Snapped) {
				// Stopping snapping on key release
				if(Input.GetKeyUp(KeyCode.DownArrow)) {
					mAnimation.CrossFade("release", blendTime);
					mAudioSource.PlayOneShot(ventouseRelease);
					rigidbody.isKinematic = false;
					rigidbody.WakeUp();
					// Pushes back opposite the snap direction.
					rigidbody.AddForce(-ejectForce * snapDirection);
					state = State.Release;
				}
			}
			
			// Failed and Release last until their animation ends, then walking resumes.
			if(state == State.Failed && !mAnimation.isPlaying) {
				state = State.Free;
			}
			
			if(state == State.Release && !mAnimation.isPlaying) {
				state = State.Free;
			}
		}
	}
}
