/*
 * Keeps an object at a fixed offset from its parent, scaled by the parent's local scale. Its world
 * rotation is reset every frame, so it never turns with the parent.
 */
using UnityEngine;

public sealed class FixedRelativePosition : MonoBehaviour
{
    public Vector3 offset;

    private Transform parentTr;

    void OnEnable()
    {
        parentTr = transform.parent;
    }

    void LateUpdate()
    {
        if (parentTr == null)
        {
            return;
        }

        transform.position = parentTr.position +
            Vector3.Scale(parentTr.localScale, offset);

        transform.rotation = Quaternion.identity;
    }
}
