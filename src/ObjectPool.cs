using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out instances of its prefabs, each prefab known by its name, and takes them back for
/// reuse. Pooled instances wait, inactive, under a holder object in the loaded scene, so they go
/// with the scene like the instances in use, and no instance outlives the scene services that its
/// behaviours looked up in OnInitialize.
/// </summary>
public sealed class ObjectPool : MonoBehaviour
{
    public List<GameObject> prefabs = new List<GameObject>();

    private readonly Dictionary<string, List<GameObject>> freeInstances = new Dictionary<string, List<GameObject>>();
    private readonly HashSet<GameObject> freeSet = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
    private readonly HashSet<GameObject> pendingPicks = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
    private readonly Dictionary<GameObject, string> instanceNames = new Dictionary<GameObject, string>(ReferenceEqualityComparer.Instance);
    private readonly Dictionary<GameObject, PoolObjectBehavior[]> instanceBehaviors = new Dictionary<GameObject, PoolObjectBehavior[]>(ReferenceEqualityComparer.Instance);
    private int pruneThreshold = 256;
    private Transform sceneHolder;

    /// <summary>
    /// A free instance of the named prefab, or a new one, placed at position and rotation. When
    /// activate is false it stays inactive, and its OnPicked and OnPickedAfter wait until the
    /// caller activates it.
    /// </summary>
    public GameObject Pick(string name, bool activate, Vector3 position, Quaternion rotation)
    {
        GameObject go = TakeFree(name);
        bool created = go == null;
        if (created)
        {
            go = CreateInstance(name);
        }

        Transform t = go.transform;
        t.position = position;
        t.rotation = rotation;

        PoolObjectBehavior[] behaviors = instanceBehaviors[go];
        if (created)
        {
            foreach (PoolObjectBehavior b in behaviors)
            {
                b.CallInitialize();
            }
        }

        pendingPicks.Add(go);
        if (activate)
        {
            go.SetActive(true);
        }

        return go;
    }

    /// <summary>
    /// Takes an instance back: OnPooled on its behaviours, then it is deactivated and kept for the
    /// next Pick of its prefab.
    /// </summary>
    public void Pool(GameObject go)
    {
        if (go == null || freeSet.Contains(go))
        {
            return;
        }

        string name;
        if (!instanceNames.TryGetValue(go, out name))
        {
            Debug.LogWarning("ObjectPool: " + go.name + " did not come from this pool");
            go.SetActive(false);
            return;
        }

        pendingPicks.Remove(go);
        foreach (PoolObjectBehavior b in instanceBehaviors[go])
        {
            if (b != null)
            {
                b.CallPooled();
            }
        }

        go.SetActive(false);
        go.transform.SetParent(GetSceneHolder(), false);

        freeSet.Add(go);
        freeInstances[name].Add(go);
    }

    /// <summary>
    /// Runs a pending pick of the instance: OnPicked on all its behaviours, then OnPickedAfter on
    /// all. PoolObjectBehavior calls it when it is enabled.
    /// </summary>
    internal void CompletePick(GameObject go)
    {
        if (!pendingPicks.Remove(go))
        {
            return;
        }

        PoolObjectBehavior[] behaviors = instanceBehaviors[go];
        foreach (PoolObjectBehavior b in behaviors)
        {
            if (b != null)
            {
                b.CallPicked();
            }
        }

        foreach (PoolObjectBehavior b in behaviors)
        {
            if (b != null)
            {
                b.CallPickedAfter();
            }
        }
    }

    private GameObject TakeFree(string name)
    {
        List<GameObject> list;
        if (!freeInstances.TryGetValue(name, out list))
        {
            return null;
        }

        while (list.Count > 0)
        {
            GameObject go = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            freeSet.Remove(go);

            // Unity null check: an instance destroyed meanwhile is forgotten, never handed out.
            if (go != null)
            {
                return go;
            }

            Forget(go);
        }

        return null;
    }

    private GameObject CreateInstance(string name)
    {
        GameObject prefab = FindPrefab(name);
        if (prefab == null)
        {
            throw new ArgumentException("ObjectPool: no prefab named '" + name + "'");
        }

        PruneDestroyed();

        // The prefab is inactive while it is copied, so the copy wakes only when it is activated.
        bool prefabActive = prefab.activeSelf;
        if (prefabActive)
        {
            prefab.SetActive(false);
        }

        GameObject go = Instantiate(prefab);

        if (prefabActive)
        {
            prefab.SetActive(true);
        }

        go.transform.SetParent(GetSceneHolder(), false);

        // Only the instance's own behaviours: an instance of another prefab parented under it
        // later (a plane's airframe) is picked and pooled on its own.
        PoolObjectBehavior[] behaviors = go.GetComponentsInChildren<PoolObjectBehavior>(true);
        foreach (PoolObjectBehavior b in behaviors)
        {
            b.AttachToPool(this, go);
        }

        instanceNames[go] = name;
        instanceBehaviors[go] = behaviors;
        if (!freeInstances.ContainsKey(name))
        {
            freeInstances[name] = new List<GameObject>();
        }

        return go;
    }

    private GameObject FindPrefab(string name)
    {
        foreach (GameObject prefab in prefabs)
        {
            if (prefab != null && prefab.name == name)
            {
                return prefab;
            }
        }

        return null;
    }

    /// <summary>
    /// The holder of free instances, made again in each loaded scene.
    /// </summary>
    private Transform GetSceneHolder()
    {
        if (sceneHolder == null)
        {
            sceneHolder = new GameObject("ObjectPool Instances").transform;
        }

        return sceneHolder;
    }

    /// <summary>
    /// Drops the records of instances destroyed while in use (e.g. with their scene) once they
    /// have piled up.
    /// </summary>
    private void PruneDestroyed()
    {
        if (instanceNames.Count < pruneThreshold)
        {
            return;
        }

        var destroyed = new List<GameObject>();
        foreach (GameObject go in instanceNames.Keys)
        {
            if (go == null)
            {
                destroyed.Add(go);
            }
        }

        foreach (GameObject go in destroyed)
        {
            freeSet.Remove(go);
            Forget(go);
        }

        foreach (List<GameObject> list in freeInstances.Values)
        {
            list.RemoveAll(go => go == null);
        }

        pruneThreshold = Math.Max(256, instanceNames.Count * 2);
    }

    private void Forget(GameObject go)
    {
        instanceNames.Remove(go);
        instanceBehaviors.Remove(go);
        pendingPicks.Remove(go);
    }
}
