using System;
using UnityEngine;

/// <summary>
/// Steers away from death-zone colliders by probing ahead and to both diagonals, and heads straight
/// back to the safe centre once outside the safe zone.
/// </summary>
public sealed class SteeringAvoidance : SteeringBehavior
{
	public float maxVelocity = 100f;

	public float safeDistance = 10f;

	public LayerMask deathZoneLayer;

	private SafeZone safeZone;

	private Vector2 lastVelocity = Vector2.zero;

	private float nextRayTime;

	private void Awake()
	{
		safeZone = ServiceLocator.GetService<SafeZone>();
	}

	public override Vector2 GetDesiredVelocity(Vector2 position, Vector2 currentVelocity)
	{
		// Raycasts are throttled: between probes the last answer is reused, so a new obstacle can
		// go unseen for up to 0.2 s.
		if (Time.time < nextRayTime)
		{
			return lastVelocity;
		}
		Vector2 a = ComputeNewVelocity(position, currentVelocity);
		// A random 0.1–0.2 s gap spreads the raycasts of many planes over different frames.
		nextRayTime = Time.time + UnityEngine.Random.Range(0.1f, 0.2f);
		lastVelocity = a;
		return lastVelocity;
	}

	private Vector2 ComputeNewVelocity(Vector2 position, Vector2 currentVelocity)
	{
		if (!safeZone.IsSafeZone(position))
		{
			// Outside the safe zone this overrides every probe and always pulls at full speed.
			return (safeZone.SafeCenter - position).normalized * maxVelocity;
		}
		Vector2 normalized = currentVelocity.normalized;
		Vector2 normalized2 = Vector2.Perpendicular(currentVelocity).normalized;
		Vector2 result = Vector2.zero;
		if (Raycast(position, normalized, ref result))
		{
			return result;
		}
		// Sum of the unit forward and unit perpendicular, i.e. a 45° diagonal; Raycast normalizes
		// it before use.
		Vector2 dir = normalized + normalized2;
		if (Raycast(position, dir, ref result))
		{
			return result;
		}
		Vector2 dir2 = normalized - normalized2;
		if (Raycast(position, dir2, ref result))
		{
			return result;
		}
		// Zero means no wish, so the other behaviors' sum alone decides the heading.
		return Vector2.zero;
	}

	private bool Raycast(Vector2 position, Vector2 dir, ref Vector2 result)
	{
		Debug.DrawRay(position, dir.normalized * safeDistance, Color.blue, Time.deltaTime);
		RaycastHit2D raycastHit2D = Physics2D.Raycast(position, dir.normalized, safeDistance, this.deathZoneLayer.value);
		// A hit on a collider that already contains the plane is ignored, since reflecting off it
		// would not lead out.
		if (raycastHit2D.collider == null || raycastHit2D.collider.OverlapPoint(position))
		{
			return false;
		}
		// Bouncing the probe direction off the surface normal gives a heading that turns away from
		// the wall.
		Vector2 reflected = Vector2.Reflect(dir, raycastHit2D.normal);
		result = reflected.normalized * maxVelocity;
		Debug.DrawRay(raycastHit2D.point, reflected * safeDistance, Color.red, Time.deltaTime);
		return true;
	}
}
