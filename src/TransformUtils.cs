using UnityEngine;

/// <summary>
/// Transform helpers.
/// </summary>
public static class TransformUtils
{
    /// <summary>
    /// Destroys every child of parent at once, so nothing of them is found afterwards in the same
    /// frame.
    /// </summary>
    public static void RemoveAllChildren(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Object.DestroyImmediate(parent.GetChild(i).gameObject);
        }
    }
}
