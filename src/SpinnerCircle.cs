/*
 * Each frame, sets the Z angle to Time.time times speed modulo 360, keeping X and Y.
 */
using UnityEngine;

public sealed class SpinnerCircle : MonoBehaviour
{
    public float speed = 500.0f;
    
    private void Update()
    {
        Vector3 euler = transform.localEulerAngles;
        transform.localEulerAngles = euler.SetZ(Time.time * speed % 360);
    }
}
