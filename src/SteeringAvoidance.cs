/*
 * Steering behaviour that turns the airplane away from hazards. Outside the safe zone it heads
 * straight for the safe centre. Inside, it casts rays forward, then front-left, then front-right
 * against deathZoneLayer, and returns the first hit's reflected direction at maxVelocity, or zero
 * when nothing is within safeDistance. Results are cached and computed again only after a random
 * 0.1 to 0.2 s.
 */
using System;
using UnityEngine;

public sealed class SteeringAvoidance : SteeringBehavior
{
	public float maxVelocity = 100f;

	public float safeDistance = 10f;

	public LayerMask deathZoneLayer;

	private SafeZone safeZone;

	/// <summary>
	/// Cached result, returned unchanged until nextRayTime passes.
	/// </summary>
	private Vector2 lastVelocity = Vector2.zero;

	private float nextRayTime;

	private void Awake()
	{
		safeZone = ServiceLocator.GetService<SafeZone>();
	}

	public override Vector2 GetDesiredVelocity(Vector2 position, Vector2 currentVelocity)
	{
		if (Time.time < nextRayTime)
		{
			return lastVelocity;
		}
		lastVelocity = ComputeNewVelocity(position, currentVelocity);
		nextRayTime = Time.time + UnityEngine.Random.Range(0.1f, 0.2f);
		return lastVelocity;
	}

	private Vector2 ComputeNewVelocity(Vector2 position, Vector2 currentVelocity)
	{
		if (!safeZone.IsSafeZone(position))
		{
			return (safeZone.SafeCenter - position).normalized * maxVelocity;
		}
		Vector2 forward = currentVelocity.normalized;
		// Vector2.Perpendicular turns 90° counterclockwise, so forward + side points front-left
		// and forward - side front-right, each at 45°.
		Vector2 side = Vector2.Perpendicular(currentVelocity).normalized;
		Vector2 result = Vector2.zero;
		if (Raycast(position, forward, ref result))
		{
			return result;
		}
		Vector2 leftDiagonal = forward + side;
		if (Raycast(position, leftDiagonal, ref result))
		{
			return result;
		}
		Vector2 rightDiagonal = forward - side;
		if (Raycast(position, rightDiagonal, ref result))
		{
			return result;
		}
		return Vector2.zero;
	}

	private bool Raycast(Vector2 position, Vector2 dir, ref Vector2 result)
	{
		Debug.DrawRay(position, dir.normalized * safeDistance, Color.blue, Time.deltaTime);
		RaycastHit2D hit = Physics2D.Raycast(position, dir.normalized, safeDistance, deathZoneLayer.value);
		// A collider that already contains the start point is skipped, as if nothing was hit.
		if (hit.collider == null || hit.collider.OverlapPoint(position))
		{
			return false;
		}
		// Example: flying right (1,0) into a wall with normal (-1,0) reflects to (-1,0), then
		// scaled to maxVelocity.
		Vector2 reflected = Vector2.Reflect(dir, hit.normal);
		result = reflected.normalized * maxVelocity;
		Debug.DrawRay(hit.point, reflected * safeDistance, Color.red, Time.deltaTime);
		return true;
	}
}
