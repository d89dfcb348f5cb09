using UnityEngine;

/// <summary>
/// GameObject helpers that work on a whole hierarchy.
/// </summary>
public static class GameObjectExtensions
{
    /// <summary>
    /// Puts the object and all its children, at every depth, on the layer.
    /// </summary>
    public static void SetLayerRecursively(this GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            t.GetChild(i).gameObject.SetLayerRecursively(layer);
        }
    }

    /// <summary>
    /// Destroys at once every T on the object and its children, active or not.
    /// </summary>
    public static void RemoveComponents<T>(this GameObject go) where T : Component
    {
        foreach (T component in go.GetComponentsInChildren<T>(true))
        {
            Object.DestroyImmediate(component);
        }
    }
}
