using UnityEngine;

/// <summary>
/// This Behavior resizes a background plane to fill the camera viewport.
/// It is useful when we need the image of a plane always to fill the camera regardless of its z-position.
/// </summary>
public sealed class FixedBackground : MonoBehaviour
{
    public Camera cam;
    public float fixedZ = 500f;
    public bool fixZPosition = true;

    private void Awake()
    {
        UpdateTransform();
    }

    private void LateUpdate()
    {
        UpdateTransform();
    }

    private void UpdateTransform()
    {
        if (fixZPosition)
            transform.position = transform.position.SetZ(fixedZ);

        // Local z is used as the distance, so this assumes the plane is a child of the camera;
        // fixedZ is set in world space above.
        var z = transform.localPosition.z;
        // Height of the frustum slice at distance z is 2·z·tan(fov/2); the 1.01 factor oversizes
        // it slightly so no edge shows. At z=500 and fov=60, size is about 580.
        var size = 2.01f * z * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
        // Only Y is scaled, so X keeps whatever aspect was authored on the plane.
        transform.localScale = transform.localScale.SetY(size);
    }
}
