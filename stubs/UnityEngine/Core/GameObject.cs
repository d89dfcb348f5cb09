// Stand-in for Unity's UnityEngine.GameObject (components, activity, hierarchy lookups): not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An object in a scene: a Transform plus components, active or not.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live;
        internal bool pending;
        internal bool destroying;
        internal bool kept;
        internal bool asset;
        internal bool activeSelfValue = true;

        public GameObject(string name) : this(name, Array.Empty<Type>())
        {
        }

        /// <summary>Creates the object with these components; a RectTransform among them becomes its transform.</summary>
        public GameObject(string name, params Type[] components)
            : this(Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform), name)
        {
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(Type transformType, string name)
        {
            this.name = name;
            transform = (Transform)World.CreateComponent(this, transformType);
            components.Add(transform);
            World.objects.Add(this);
            World.Refresh(this);
        }

        /// <summary>The object's Transform (a RectTransform for UI objects).</summary>
        public Transform transform { get; private set; }

        /// <summary>The object's layer index.</summary>
        public int layer { get; set; }

        /// <summary>This object.</summary>
        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>The object's own active flag.</summary>
        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        /// <summary>Active itself, every parent active too, and in a scene (never for a prefab asset).</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (IsDestroyed || destroying || !activeSelfValue)
                {
                    return false;
                }
                Transform parent = transform.parent;
                return parent is null ? !asset : parent.gameObject.activeInHierarchy;
            }
        }

        internal GameObject Root
        {
            get
            {
                Transform t = transform;
                while (!(t.parent is null))
                {
                    t = t.parent;
                }
                return t.gameObject;
            }
        }

        /// <summary>Part of a prefab asset: in no scene.</summary>
        internal bool IsAsset
        {
            get { return Root.asset; }
        }

        /// <summary>Activates or deactivates the object (OnEnable/OnDisable, Awake the first time).</summary>
        public void SetActive(bool value)
        {
            if (activeSelfValue == value || IsDestroyed)
            {
                return;
            }
            activeSelfValue = value;
            World.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component, after the ones its [RequireComponent] asks for.</summary>
        public Component AddComponent(Type componentType)
        {
            return World.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    result.Add(found);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result, true);
            return result.Count > 0 ? result[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result, false);
            return result.ToArray();
        }

        /// <summary>Fills <paramref name="result"/> (cleared first) with the components of type T here and below.</summary>
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            Collect(this, includeInactive, result, false);
        }

        /// <summary>The first T on this object or a parent, among active objects.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }

        private static bool Collect<T>(GameObject go, bool includeInactive, List<T> result, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return false;
            }
            foreach (Component c in go.components)
            {
                if (c is T found)
                {
                    result.Add(found);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in go.transform.children)
            {
                if (Collect(child.gameObject, includeInactive, result, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Calls the named message on every enabled MonoBehaviour here, if the object is live.</summary>
        internal void SendMessageInternal(string method, object arg = null)
        {
            if (!live)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.enableSent && live)
                {
                    mb.Send(method, arg);
                }
            }
        }

        /// <summary>Called by Transform.SetParent: recomputes activity and sends the messages.</summary>
        internal void OnParentChanged()
        {
            if (!destroying && !IsDestroyed)
            {
                World.Refresh(this);
            }
        }

        internal void ReplaceTransform(Transform replacement)
        {
            components[components.IndexOf(transform)] = replacement;
            transform = replacement;
        }
    }
}
