using UnityEngine;

/// <summary>
/// This class spins a camera slightly about its pivot.
/// The camera must be a child of a (empty) GameObject which is the pivot object.
/// </summary>
public sealed class CameraMovingPivot : MonoBehaviour
{
    public float speed = 1f;
    public float amplitude = 0.5f;

    float rndX;
    float rndY;

    Vector3 localBasePos;


    // Use this for initialization
    void Awake()
    {
        localBasePos = transform.localPosition;
        // Random factors in [1.5, 2.5) give each axis its own period, so the sway does not repeat
        // as a simple loop.
        rndX = Random.value + 1.5f;
        rndY = Random.value + 1.5f;
    }

    // Update is called once per frame
    void Update()
    {
        // Motion is an offset from the position captured in Awake, so moving the pivot parent is
        // the only way to relocate it.
        float x = Mathf.Sin((Time.time * rndX + rndX) * speed) * amplitude;
        float y = Mathf.Cos((Time.time * rndY - rndY) * speed) * amplitude;

        Vector3 pos = localBasePos;
        pos.x += x;
        pos.y += y;

        transform.localPosition = pos;
    }
}
