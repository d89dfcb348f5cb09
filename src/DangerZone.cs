/*
 * Editor aid that draws a translucent red box over the object's BoxCollider2D. It uses the
 * collider offset and the collider size scaled by world scale; showGizmos turns it off.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public sealed class DangerZone : MonoBehaviour
{
    public bool showGizmos = true;

    void OnDrawGizmos()
    {
        if (showGizmos == false)
        {
            return;
        }

        BoxCollider2D collider = GetComponent<BoxCollider2D>();

        Gizmos.color = new Color(1f, 0f, 0f, 0.2f);
        Vector3 offset = new Vector3(collider.offset.x, collider.offset.y, 0f);
        Gizmos.DrawCube(
            transform.position + offset,
            Vector3.Scale(collider.size, transform.lossyScale));
    }
}
