/*
 * Steers straight toward target at a constant maxVelocity, whatever the distance, and gives zero
 * when no target is set.
 */
using UnityEngine;

public sealed class SteeringFollow : SteeringBehavior
{
	public Transform target;

	public float maxVelocity = 5f;

	public override Vector2 GetDesiredVelocity(Vector2 position, Vector2 currentVelocity)
	{
		if (target == null)
		{
			return Vector2.zero;
		}
		// At the target itself the offset is zero and normalizing keeps it zero.
		Vector2 normalized = (target.position.ToVec2() - position).normalized;
		return normalized * maxVelocity;
	}
}
