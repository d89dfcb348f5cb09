/*
 * Wandering steer: it aims at a point aheadDistance in front along the transform's right axis,
 * offset around a unit circle at angle, and shifts angle at random every interval seconds.
 */
using UnityEngine;

public sealed class SteeringWander : SteeringBehavior
{
	public float aheadDistance = 3f;

	public float maxVelocity = 5f;

	public float angle = 0f;

	public float angleChange = 10f;

	public float interval = 1f;

	private float lastAngleChange;

	public override Vector2 GetDesiredVelocity(Vector2 position, Vector2 currentVelocity)
	{
		UpdateAngle();
		Vector2 forward = transform.right.ToVec2();
		Vector2 wanderPoint = position + forward * aheadDistance;
		float radians = Mathf.Deg2Rad * angle;
		// The circle has radius 1, so with aheadDistance 3 the heading turns at most about 19.5°
		// from forward.
		wanderPoint.x += Mathf.Cos(radians);
		wanderPoint.y += Mathf.Sin(radians);
		Vector2 normalized = (wanderPoint - position).normalized;
		return normalized * maxVelocity;
	}

	private void UpdateAngle()
	{
		if (Time.time - lastAngleChange > interval)
		{
			// Each step shifts the angle by up to ±angleChange degrees; the angle is never
			// wrapped.
			angle += UnityEngine.Random.Range(-1f, 1f) * angleChange;
			lastAngleChange = Time.time;
		}
	}
}
