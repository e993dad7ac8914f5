/*
 * Moves a rigidbody back and forth between two transforms at moveSpeed units per second using
 * MovePosition. The direction flips once the distance from the end it left reaches the full
 * start-to-end distance, so it can pass each end by up to one frame's step before turning.
 */
using UnityEngine;

public class MovingGround : MonoBehaviour
{
    public Rigidbody ground;

    public Transform startPosition;
    public Transform endPosition;

    public float moveSpeed = 10f;

    private Vector3 mMovementDirection;
    private bool mIsForward = true;

	// Use this for initialization
	void Start ()
    {
        ground.transform.position = startPosition.position;

        mMovementDirection = endPosition.position - startPosition.position;
	}

    // Update is called once per frame
    void Update()
    {
        Vector3 ground_movement = mMovementDirection.normalized * moveSpeed * Time.deltaTime;

        if(mIsForward)
        {
            // Squared lengths are compared to avoid square roots. For example, with ends 10 apart,
            // it turns once it is 10 or more from the start.
            if ((ground.transform.position - startPosition.position).sqrMagnitude >= mMovementDirection.sqrMagnitude)
            {
                mIsForward = false;
            }
        }
        else
        {
            ground_movement = -ground_movement;

            if ((endPosition.position - ground.transform.position).sqrMagnitude >= mMovementDirection.sqrMagnitude)
            {
                mIsForward = true;
            }
        }

        ground.MovePosition(ground.position + ground_movement);
    }
}
