using UnityEngine;

/// <summary>
/// Classic wander: aims at a point on a unit circle placed aheadDistance in front of the plane,
/// with the point drifting around the circle.
/// </summary>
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
		Vector2 vector = base.transform.right.ToVec2();
		// The circle centre sits ahead along the plane's local +x, which is its nose.
		Vector2 vector2 = position + vector * aheadDistance;
		float num = Mathf.Deg2Rad * angle;
		float num2 = Mathf.Cos(num);
		float num3 = Mathf.Sin(num);
		Vector2 vector3 = vector2;
		// Circle radius is fixed at 1, so a larger aheadDistance makes the wobble gentler.
		vector3.x += num2;
		vector3.y += num3;
		Vector2 normalized = (vector3 - position).normalized;
		return normalized * maxVelocity;
	}

	private void UpdateAngle()
	{
		if (Time.time - lastAngleChange > interval)
		{
			// Random walk of up to ±angleChange degrees each interval; the angle is not wrapped
			// and can grow without bound, which Cos and Sin tolerate.
			angle += UnityEngine.Random.Range(-1f, 1f) * angleChange;
			lastAngleChange = Time.time;
		}
	}
}
