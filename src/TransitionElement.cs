/*
 * Provides the enter and exit motion for one UI element in a TransitionGroup. Refresh records the
 * resting position and scale. Show and Hide build unplayed action sequences relative to that rest
 * pose, which the group plays in parallel. In edit mode, gizmos mark the offset start and end
 * boxes.
 */
using ActionEngine;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public sealed class TransitionElement : MonoBehaviour
{
    /// <summary>
    /// These are offsets added to the resting anchored position, not absolute positions.
    /// </summary>
    public Vector2 from;
    public Vector2 to;

    public float fromScale = 1.0f;
    public float toScale = 1.0f;

    public float duration = 0.5f;
    public float showDelay = 0;
    public float hideDelay = 0;

    private RectTransform rectTr;
    private Vector2 basePosition;
    private Vector3 baseScale;
    
    /// <summary>
    /// Must run before Show or Hide, because both read rectTr and the cached rest pose.
    /// TransitionGroup calls it once during setup.
    /// </summary>
    public void Refresh()
    {
        rectTr = GetComponent<RectTransform>();
        basePosition = rectTr.anchoredPosition;
        baseScale = rectTr.localScale;
    }

    /// <summary>
    /// Snaps to the offset start pose first. The returned sequence then waits showDelay and moves
    /// back to rest with QuadOut while scaling back with BackOut.
    /// </summary>
    public ActionBase Show()
    {
        var fromPos = basePosition + from;
        var fromScale = baseScale * this.fromScale;
        
        rectTr.anchoredPosition = fromPos;
        rectTr.localScale = fromScale;
        return AE.Sequence(AE.Delay(showDelay), 
            AE.Parallel(rectTr.AEAnchorPos(basePosition, duration).SetEasing(Easings.QuadOut), 
                rectTr.AEScale(baseScale, duration).SetEasing(Easings.BackOut)));
    }

    /// <summary>
    /// Starts from wherever the element is now, with no snap, and after hideDelay moves to the
    /// offset end pose with QuartIn.
    /// </summary>
    public ActionBase Hide()
    {
        var toPos = basePosition + to;
        var toScale = baseScale * this.toScale;
        return AE.Sequence(AE.Delay(hideDelay),
            AE.Parallel(rectTr.AEAnchorPos(toPos, duration).SetEasing(Easings.QuartIn), 
                rectTr.AEScale(toScale, duration)));
    }

    private void OnDrawGizmos()
    {
        DrawGizmoBox(Color.white, from);
        DrawGizmoBox(Color.white, to);
    }

    private void OnDrawGizmosSelected()
    {
        DrawGizmoBox(Color.cyan, from);
        DrawGizmoBox(Color.cyan, to);
    }

    private void DrawGizmoBox(Color color, Vector2 delta)
    {
        // Gizmos are drawn only outside play mode.
        if (Application.isPlaying)
            return;
        
        var r = GetComponent<RectTransform>();
        var scale = r.lossyScale;

        var width = r.sizeDelta.x * scale.x;
        var height = r.sizeDelta.y * scale.y;

        Gizmos.color = color;
        
        Vector3 localPosition = r.localPosition + new Vector3(delta.x, delta.y);
        // Moves from the pivot to the rect centre: with pivot x 0 and a width of 100, the x shifts
        // by 50.
        localPosition.x += (0.5f - r.pivot.x) * r.sizeDelta.x;
        localPosition.y += (0.5f - r.pivot.y) * r.sizeDelta.y;
        
        // The position is in the parent's local space, so it is converted through the parent to
        // world space for the gizmo.
        Gizmos.DrawWireCube(transform.parent.TransformPoint(localPosition), new Vector3(width, height, 1));
    }
}
