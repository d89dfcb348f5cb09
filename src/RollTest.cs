/*
 * Sets the object's rotation each frame from inspector angles, applying roll about X first and
 * then direction about Z.
 */
using UnityEngine;

public class RollTest : MonoBehaviour
{
    public float direction;
    public float roll;

    void Update()
    {

        var rotation = Quaternion.AngleAxis(direction, new Vector3(0, 0, 1)) *
            Quaternion.AngleAxis(roll, new Vector3(1, 0, 0));
        transform.rotation = rotation;
    }
}
