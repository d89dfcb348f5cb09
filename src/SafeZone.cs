/*
 * Defines an axis-aligned safe rectangle around the object's position and a larger death boundary
 * padded outside it. Points between the two are neither safe nor deadly.
 */
using UnityEngine;

public sealed class SafeZone : MonoBehaviour
{
    public Vector2 deathPadding = new Vector2(10, 10);
    public Vector2 extent;

    private Vector2 min;
    private Vector2 max;

    private Vector2 deathMin;
    private Vector2 deathMax;

    private void OnEnable()
    {
        // The bounds are computed only here, so moving the object or editing extent later takes
        // effect only after the component is re-enabled.
        UpdateSafeZone();
    }

    public Vector2 SafeCenter
    {
        get { return (min+max)*0.5f; }
    }

    public bool IsSafeZone(Vector2 pos)
    {
        return pos.x >= min.x && pos.y >= min.y && pos.x <= max.x && pos.y <= max.y;
    }

    public bool IsDeathZone(Vector2 pos)
    {
        return pos.x < deathMin.x || pos.y < deathMin.y || pos.x > deathMax.x || pos.y > deathMax.y;
    }

    public Vector2 PickRandomPosition()
    {
        return new Vector2(Random.Range(min.x, max.x), Random.Range(min.y, max.y));
    }

    private void UpdateSafeZone()
    {
        var center = transform.position.ToVec2();
        min = center - extent;
        max = center + extent;
        // Example: center (0,0), extent (5,3) and padding (10,10) give a safe zone of x -5 to 5
        // and y -3 to 3, with death beyond x ±15 or y ±13.
        deathMin = min - deathPadding;
        deathMax = max + deathPadding;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(transform.position, extent*2);

        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position, (extent+deathPadding)*2);
    }
}
