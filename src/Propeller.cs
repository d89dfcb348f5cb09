/*
 * Spins the object around its local z axis at speed degrees per second, wrapping at 360.
 */
using UnityEngine;

public sealed class Propeller : MonoBehaviour {
    public float speed = 2500f;

    void Update() {
        var localEuler = transform.localEulerAngles;
        localEuler.z = (localEuler.z + speed * Time.deltaTime) % 360;
        transform.localEulerAngles = localEuler;
    }
}
