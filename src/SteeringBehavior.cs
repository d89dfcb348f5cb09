/*
 * Base for steering behaviours: a subclass supplies GetDesiredVelocity, and ComputeDesiredVelocity
 * returns that value, or zero while sleeping, and stores it in debug_lastVelocity.
 */
using UnityEngine;

public abstract class SteeringBehavior : MonoBehaviour
{
	public bool sleep;

	public Vector2 debug_lastVelocity = Vector2.zero;

	public abstract Vector2 GetDesiredVelocity(Vector2 position, Vector2 currentVelocity);

	public void Sleep()
	{
		sleep = true;
	}

	public void WakeUp()
	{
		sleep = false;
	}

	public Vector2 ComputeDesiredVelocity(Vector2 position, Vector2 currentVelocity)
	{
		Vector2 velocity = Vector2.zero;
		// A sleeping behaviour gives zero, so it adds nothing when the results are summed.
		if (!sleep)
		{
			velocity = GetDesiredVelocity(position, currentVelocity);
		}
		debug_lastVelocity = velocity;
		return velocity;
	}
}
