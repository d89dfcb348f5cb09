using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the one live instance of a service component in the loaded scene or among the kept
/// objects, and remembers it until it is destroyed.
/// </summary>
public static class ServiceLocator
{
    private static readonly Dictionary<Type, Component> services = new Dictionary<Type, Component>();

    /// <summary>
    /// The live T, also found while its object is inactive; never a prefab asset. Null when there
    /// is none.
    /// </summary>
    public static T GetService<T>() where T : Component
    {
        Component cached;
        // Unity null check: a destroyed service is looked up again.
        if (services.TryGetValue(typeof(T), out cached) && cached != null)
        {
            return (T)cached;
        }

        T found = UnityEngine.Object.FindObjectOfType<T>(true);
        if (found != null)
        {
            services[typeof(T)] = found;
        }
        else
        {
            services.Remove(typeof(T));
        }

        return found;
    }
}
