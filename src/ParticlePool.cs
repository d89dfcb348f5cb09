using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays particle effects by prefab name ("Explosion", "Spark", "BulletFire", "CubeEffect",
/// "HeartEffect"), reusing an instance once it has stopped playing.
/// </summary>
public sealed class ParticlePool : MonoBehaviour
{
    public List<ParticleSystem> prefabs = new List<ParticleSystem>();

    private readonly Dictionary<string, List<ParticleSystem>> instances = new Dictionary<string, List<ParticleSystem>>();

    /// <summary>
    /// Plays the effect at a world position, with the prefab's rotation and scale.
    /// </summary>
    public ParticleSystem Play(string name, Vector3 position)
    {
        ParticleSystem prefab = FindPrefab(name);
        return Play(name, position, prefab.transform.localRotation, prefab.transform.localScale);
    }

    /// <summary>
    /// Plays the effect at a world position and rotation, with the given local scale.
    /// </summary>
    public ParticleSystem Play(string name, Vector3 position, Quaternion rotation, Vector3 scale)
    {
        ParticleSystem ps = Take(name);
        Transform t = ps.transform;
        t.SetParent(transform, false);
        t.position = position;
        t.rotation = rotation;
        t.localScale = scale;
        ps.Play(true);
        return ps;
    }

    /// <summary>
    /// Plays the effect as a child of parent, at a local position, with the prefab's local
    /// rotation and scale.
    /// </summary>
    public ParticleSystem PlayAsChild(string name, Transform parent, Vector3 position)
    {
        ParticleSystem prefab = FindPrefab(name);
        ParticleSystem ps = Take(name);
        Transform t = ps.transform;
        t.SetParent(parent, false);
        t.localPosition = position;
        t.localRotation = prefab.transform.localRotation;
        t.localScale = prefab.transform.localScale;
        ps.Play(true);
        return ps;
    }

    /// <summary>
    /// A live instance that is not playing, or a new one.
    /// </summary>
    private ParticleSystem Take(string name)
    {
        List<ParticleSystem> list;
        if (!instances.TryGetValue(name, out list))
        {
            list = new List<ParticleSystem>();
            instances[name] = list;
        }

        for (int i = list.Count - 1; i >= 0; i--)
        {
            ParticleSystem ps = list[i];
            // Unity null check: an instance destroyed with its parent is dropped.
            if (ps == null)
            {
                list.RemoveAt(i);
                continue;
            }

            if (!ps.isPlaying)
            {
                return ps;
            }
        }

        ParticleSystem created = Instantiate(FindPrefab(name));
        list.Add(created);
        return created;
    }

    private ParticleSystem FindPrefab(string name)
    {
        foreach (ParticleSystem prefab in prefabs)
        {
            if (prefab != null && prefab.gameObject.name == name)
            {
                return prefab;
            }
        }

        throw new ArgumentException("ParticlePool: no prefab named '" + name + "'");
    }
}
