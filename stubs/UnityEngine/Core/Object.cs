// Stand-in for Unity's UnityEngine.Object (base of every engine object, Unity null semantics): not the real engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null and converts to false.
    /// </summary>
    public class Object
    {
        private static long lastId;

        private string objectName = "";

        internal long creationIndex = ++lastId;

        /// <summary>The object's name; a component shares its GameObject's name.</summary>
        public string name
        {
            get { return this is Component c && !(c.gameObject is null) ? c.gameObject.name : objectName; }
            set
            {
                if (this is Component c && !(c.gameObject is null))
                {
                    c.gameObject.name = value;
                }
                else
                {
                    objectName = value;
                }
            }
        }

        /// <summary>Editor flags: kept, unused.</summary>
        public HideFlags hideFlags { get; set; }

        /// <summary>True once the object is destroyed.</summary>
        internal bool IsDestroyed { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return creationIndex.GetHashCode();
        }

        public override string ToString()
        {
            return IsDestroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return o is null || o.IsDestroyed;
        }

        /// <summary>Copies the object: a GameObject or component copies its whole hierarchy.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return Copy(original, null, null);
        }

        /// <summary>Copies the object and places the copy's root at a world position and rotation.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Copy(original, position, rotation);
        }

        private static T Copy<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject || original is Component)
            {
                GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
                var map = Cloner.Clone(source, position, rotation);
                return (T)map[original];
            }
            var copy = (Object)original.MemberwiseClone();
            copy.creationIndex = ++lastId;
            copy.objectName = original.objectName + "(Clone)";
            return (T)copy;
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            World.DestroyLater(obj);
        }

        /// <summary>Destroys the object at once (OnDisable, then OnDestroy).</summary>
        public static void DestroyImmediate(Object obj)
        {
            World.DestroyNow(obj);
        }

        /// <summary>Keeps the object's root across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(go))
            {
                go.Root.kept = true;
            }
        }

        /// <summary>The first live object of type T in the loaded scene or the kept objects; never a prefab asset.</summary>
        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
        {
            foreach (GameObject go in World.objects)
            {
                if (go.IsDestroyed || go.IsAsset || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (go is T self)
                {
                    return self;
                }
                foreach (Component c in go.components)
                {
                    if (c is T found)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>Editor save/visibility flags (no effect here).</summary>
    [Flags]
    public enum HideFlags
    {
        None = 0,
        DontSave = 52,
        HideAndDontSave = 61
    }
}
