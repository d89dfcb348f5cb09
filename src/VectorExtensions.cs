using UnityEngine;

/// <summary>
/// Vector3 helpers.
/// </summary>
public static class VectorExtensions
{
    /// <summary>
    /// x and y, dropping z.
    /// </summary>
    public static Vector2 ToVec2(this Vector3 v)
    {
        return new Vector2(v.x, v.y);
    }

    /// <summary>
    /// A copy with x replaced.
    /// </summary>
    public static Vector3 SetX(this Vector3 v, float x)
    {
        return new Vector3(x, v.y, v.z);
    }

    /// <summary>
    /// A copy with y replaced.
    /// </summary>
    public static Vector3 SetY(this Vector3 v, float y)
    {
        return new Vector3(v.x, y, v.z);
    }

    /// <summary>
    /// A copy with z replaced.
    /// </summary>
    public static Vector3 SetZ(this Vector3 v, float z)
    {
        return new Vector3(v.x, v.y, z);
    }
}
