/*
 * Turns a Z-axis angle in degrees into a unit XY vector.
 */
using UnityEngine;

public static class MathUtils
{
    public static Vector3 DirToVec(float direction)
    {
        return (Quaternion.Euler(0, 0, direction)*Vector2.right).normalized;
    }
}
