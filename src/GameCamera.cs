/*
 * After each frame the camera moves smoothly toward a point behind its target, backing off further
 * as the target grows larger. It then adds the summed offsets of up to seven shake tweens. Shakers
 * in the fixed pool run independently, so overlapping shakes add up, and each new shake reuses the
 * next slot in turn. The last follow position is kept so that shaking still applies when there is
 * no target.
 */
using ActionEngine;
using UnityEngine;

/// <summary>
/// This class is a camera that follows a target:
///     - It supports shake by multiple shakers.
///     - It can change distance gradually by target's local scale.
/// </summary>
public sealed class GameCamera : MonoBehaviour
{
    public Transform target;
    public float distance = 95f;
    public float followingTime = 0.5f;

    ShakerPool shakerPool;
    Vector3 lastInterpolatedPos;
    Vector3 positionVelo;

    void Awake()
    {
        shakerPool = new ShakerPool(7);
        lastInterpolatedPos = transform.position;
    }

    void OnDestroy()
    {
        if (shakerPool != null)
            shakerPool.StopAll();
    }

    void LateUpdate()
    {
        UpdatePosition(true);
    }

    public void UpdateImmediately()
    {
        UpdatePosition(false);
    }

    public void AddShake(float power, float vibrato = 20f, float duration = 0.5f)
    {
        shakerPool.Play(power, vibrato, duration);
    }

    void UpdatePosition(bool tween)
    {
        if (target != null)
        {
            float targetScale = target.localScale.x;
            // A target scale of 1 adds nothing and smaller scales add 0. For example, scale 3 adds
            // (3-1)*15 = 30, giving 125 with the default distance. The extra is capped at 100,
            // reached from a scale of about 7.67 upward.
            float extraDistance = Mathf.Clamp((targetScale - 1f) * 15f, 0, 100);
            float dist = distance + extraDistance;

            Vector3 startPos = transform.position;
            // The camera sits at world z = -dist, whatever the target's own z is.
            Vector3 endPos = target.position.SetZ(-dist);
            if (tween)
                lastInterpolatedPos = Vector3.SmoothDamp(startPos, endPos, ref positionVelo, followingTime);
            else
                lastInterpolatedPos = endPos;
        }

        // The summed shake is flattened to z = 0, so shaking never changes the follow distance.
        transform.position = lastInterpolatedPos + shakerPool.SumOfShake.SetZ(0);
    }
}



/// <summary>
/// A Shaker shakes a position with a shake tween.
/// </summary>
public sealed class Shaker
{
    Vector3 shake = Vector3.zero;
    readonly ActionInstance actionInstance = new ActionInstance();

    public Vector3 Shake { get { return shake.SetZ(0); } }

    public void Play(float power, float vibrato = 20f, float duration = 0.5f)
    {
        // Killing the running tween first lets a Shaker restart mid-shake, and resetting the
        // offset makes the new shake start from rest.
        actionInstance.Kill();
        shake = Vector3.zero;
        // The getter and setter lambdas let the tween write its offset straight into the shake
        // field that Shake reads.
        AE.Play(
            AE.ShakeTween(() => shake, x => shake = x, power * new Vector3(1, 1, 0), vibrato, duration),
            actionInstance
        );
    }

    public void Stop()
    {
        actionInstance.Kill();
        shake = Vector3.zero;
    }
}

/// <summary>
/// A ShakerPool is a pool of Shakers.
/// </summary>
public sealed class ShakerPool
{
    readonly Shaker[] pool;
    int nextIndex;

    public Vector3 SumOfShake
    {
        get
        {
            Vector3 sum = Vector3.zero;
            for (int i = 0; i < pool.Length; i++)
                sum += pool[i].Shake;
            return sum;
        }
    }

    public ShakerPool(int size)
    {
        pool = new Shaker[size];
        for (int i = 0; i < size; i++)
            pool[i] = new Shaker();
    }

    public void Play(float power, float vibrato = 20f, float duration = 0.5f)
    {
        pool[nextIndex].Play(power, vibrato, duration);
        // Slots are used round-robin. With 7 slots, the eighth call restarts the first slot even
        // if its shake is still running.
        nextIndex = (nextIndex + 1) % pool.Length;
    }

    public void StopAll()
    {
        for (int i = 0; i < pool.Length; i++)
            pool[i].Stop();
    }
}
