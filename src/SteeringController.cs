using UnityEngine;

/// <summary>
/// Blends every child SteeringBehavior into a single heading for the motor each physics step.
/// </summary>
[RequireComponent(typeof(AirplaneMotor))]
public sealed class SteeringController : MonoBehaviour
{
	private AirplaneMotor motor;

	private SteeringBehavior[] behaviors;

	public float responsiveTime = 0.1f;

	public Vector2 debug_desiredVelocity = Vector2.zero;

	private float dirVelo;

	private void Awake()
	{
		motor = GetComponent<AirplaneMotor>();
		// Includes inactive children, so behaviors on disabled objects still take part in the sum.
		behaviors = GetComponentsInChildren<SteeringBehavior>(true);
	}

	public void SleepAllBehaviors()
	{
		foreach (SteeringBehavior behavior in behaviors)
		{
			behavior.Sleep();
		}
	}

	private void FixedUpdate()
	{
		Vector3 position = base.transform.position;
		Vector2 velocity = motor.GetVelocity();
		Vector2 desiredVelocity = Vector2.zero;
		foreach (SteeringBehavior steeringBehavior in behaviors)
		{
			desiredVelocity += steeringBehavior.ComputeDesiredVelocity(position, velocity);
		}
		// Only the angle of the summed vector is used; its length only weights the behaviors
		// against one another. An all-zero sum keeps the current heading.
		float targetDirection = desiredVelocity.x == 0f && desiredVelocity.y == 0f ? motor.direction : Mathf.Atan2(desiredVelocity.y, desiredVelocity.x) * Mathf.Rad2Deg;
		// SmoothDampAngle wraps across ±180°, so 170° to -170° turns 20° rather than 340°.
		motor.direction = Mathf.SmoothDampAngle(motor.direction, targetDirection, ref dirVelo, responsiveTime);
		debug_desiredVelocity = desiredVelocity;
	}
}
