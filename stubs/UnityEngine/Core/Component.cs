// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour: not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A part attached to a GameObject; lookups forward to the GameObject.
    /// </summary>
    public class Component : Object
    {
        /// <summary>True while the core counts the component as live (its activation was processed).</summary>
        internal bool liveSent;

        /// <summary>True while OnActiveChanged(true) was the last call made.</summary>
        internal bool notified;

        public Component()
        {
            gameObject = World.constructing;
        }

        /// <summary>The GameObject this component is attached to.</summary>
        public GameObject gameObject { get; private set; }

        /// <summary>The Transform of this component's GameObject.</summary>
        public Transform transform
        {
            get { return gameObject.transform; }
        }

        /// <summary>
        /// Called whenever the component becomes live (its object becomes active in the hierarchy) or stops
        /// being live (the object goes inactive or is destroyed).
        /// </summary>
        internal virtual void OnActiveChanged(bool live)
        {
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            gameObject.GetComponentsInChildren(includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    /// <summary>
    /// A component that can be enabled or disabled.
    /// </summary>
    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        /// <summary>Enabling or disabling a live MonoBehaviour sends OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                {
                    return;
                }
                enabledValue = value;
                if (this is MonoBehaviour mb && !IsDestroyed)
                {
                    mb.UpdateEnabled();
                }
            }
        }
    }
}
