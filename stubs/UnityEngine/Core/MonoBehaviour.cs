// Stand-in for Unity's UnityEngine.MonoBehaviour (script messages, coroutines, Invoke): not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of game scripts: receives the engine messages (found by reflection, private ones included)
    /// and runs coroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enableSent;
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        private MessageTable table;

        /// <summary>Starts a coroutine: it runs to its first yield at once.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException(nameof(routine));
            }
            if (IsDestroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!", this);
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            World.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine?.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                coroutine.Stop();
            }
        }

        /// <summary>Calls the named method (private ones too) after <paramref name="time"/> seconds of game time.</summary>
        public void Invoke(string methodName, float time)
        {
            World.invokes.Add(new World.PendingInvoke(this, methodName, World.Now + time));
        }

        /// <summary>Cancels the pending Invoke calls of the named method on this behaviour.</summary>
        public void CancelInvoke(string methodName)
        {
            World.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        }

        /// <summary>Calls a message method if this type (or a base class) declares it.</summary>
        internal void Send(string message, object arg = null)
        {
            Table.Call(this, message, arg);
        }

        internal bool Has(string message)
        {
            return Table.Find(message) != null;
        }

        private MessageTable Table
        {
            get { return table ??= MessageTable.For(GetType()); }
        }

        /// <summary>Awake once, then OnEnable if enabled: when the object becomes live.</summary>
        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            UpdateEnabled();
        }

        /// <summary>Sends OnEnable or OnDisable when live-and-enabled changed.</summary>
        internal void UpdateEnabled()
        {
            bool shouldRun = liveSent && awoken && enabledValue && !IsDestroyed && gameObject.live;
            if (shouldRun && !enableSent)
            {
                enableSent = true;
                Send("OnEnable");
            }
            else if (!shouldRun && enableSent)
            {
                enableSent = false;
                Send("OnDisable");
            }
        }
    }

    /// <summary>
    /// The message methods of one script type, looked up once by name through its base classes.
    /// </summary>
    internal sealed class MessageTable
    {
        private static readonly Dictionary<Type, MessageTable> tables = new Dictionary<Type, MessageTable>();

        private readonly Type type;
        private readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private readonly Dictionary<MethodInfo, bool> takesArg = new Dictionary<MethodInfo, bool>();

        private MessageTable(Type type)
        {
            this.type = type;
        }

        internal static MessageTable For(Type type)
        {
            if (!tables.TryGetValue(type, out MessageTable table))
            {
                table = new MessageTable(type);
                tables[type] = table;
            }
            return table;
        }

        internal MethodInfo Find(string name)
        {
            if (methods.TryGetValue(name, out MethodInfo found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        takesArg[m] = m.GetParameters().Length == 1;
                        break;
                    }
                }
            }
            methods[name] = found;
            return found;
        }

        internal void Call(MonoBehaviour target, string name, object arg)
        {
            MethodInfo method = Find(name);
            if (method == null)
            {
                return;
            }
            try
            {
                object[] args = takesArg[method] ? new[] { arg } : null;
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
