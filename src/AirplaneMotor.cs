/*
 * Drives the airplane's rigidbody toward a target heading. Each physics step it eases the actual
 * heading toward direction, sets the velocity to speed along that heading, and banks the model
 * around its forward axis in proportion to the turn rate. Other components set direction, speed
 * and responsiveness, and SetDirectionImmediately skips the easing.
 */
using UnityEngine;

/// <summary>
/// 비행기 이동로직을 담당
/// </summary>
[RequireComponent (typeof (Rigidbody2D))]
public sealed class AirplaneMotor : PoolObjectBehavior {
    public float direction;
    public float speed;
    public float responsiveness = 1f;

    private float lastDir;
    private float lastRoll;
    private float dirVelo;
    private float rollVelo;
    private Rigidbody2D rbody;

    // Public Methods

    protected override void OnInitialize() {
        rbody = GetComponent<Rigidbody2D>();
    }

    protected override void OnPicked() {
        direction = 0f;
        speed = 0f;
        responsiveness = 0f;

        // set default direction
        lastDir = 0f;
        lastRoll = 0f;
        dirVelo = 0f;
        rollVelo = 0f;

        SetDirectionImmediately(0f);
    }

    public void SetDirectionImmediately(float direction) {
        var vecDir = MathUtils.DirToVec(direction);
        var velocity = vecDir.normalized * speed;
        rbody.velocity = velocity;
        transform.rotation = Quaternion.AngleAxis(direction, new Vector3(0f, 0f, 1f));
        this.direction = direction;
        lastDir = direction;
    }

    public Vector2 GetVelocity() {
        return rbody.velocity;
    }

    public float GetCurrentDirection() {
        return lastDir;
    }

    // Private Methods

    void FixedUpdate() {
        UpdatePhysics();
    }

    void UpdatePhysics() {
        // direction
        var newDir = Mathf.SmoothDampAngle(lastDir, direction, ref dirVelo, responsiveness);
        var angularVelo = (newDir - lastDir) / Time.deltaTime;

        lastDir = newDir;

        var vecDir = MathUtils.DirToVec(newDir);
        var velocity = vecDir.normalized * speed;

        rbody.velocity = velocity;

        // rolling
        var angle = Mathf.Sign(angularVelo) * Mathf.Min(Mathf.Abs(angularVelo) * 0.5f, 50f);
        var newRoll = Mathf.SmoothDampAngle(lastRoll, angle, ref rollVelo, 0.1f);

        lastRoll = newRoll;

        var rot = Quaternion.AngleAxis(newDir, new Vector3(0f, 0f, 1f)) *
                  Quaternion.AngleAxis(newRoll, new Vector3(1f, 0f, 0f));

        transform.rotation = rot;
    }
}
