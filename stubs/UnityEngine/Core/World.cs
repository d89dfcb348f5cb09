// Stand-in for the Unity engine's native object lifecycle (activation, messages, destroys, frames, scenes): not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The one world of objects: activation and messages, deferred Awake while building, destroys,
    /// the frame loop, scene loads.
    /// </summary>
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>The GameObject whose component is being constructed (read by Component's constructor).</summary>
        internal static GameObject constructing;

        private static readonly List<GameObject> pendingObjects = new List<GameObject>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Queue<Action> posted = new Queue<Action>();
        private static readonly List<AsyncOperation> requestedOperations = new List<AsyncOperation>();
        private static string requestedScene;
        private static int deferDepth;

        /// <summary>An Invoke waiting for its time.</summary>
        internal sealed class PendingInvoke
        {
            internal readonly MonoBehaviour target;
            internal readonly string method;
            internal readonly double due;

            internal PendingInvoke(MonoBehaviour target, string method, double due)
            {
                this.target = target;
                this.method = method;
                this.due = due;
            }
        }

        /// <summary>Game time of the current frame.</summary>
        internal static double Now
        {
            get { return Time.frames * Time.FrameStep; }
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            GameObject previous = constructing;
            constructing = go;
            try
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                constructing = previous;
            }
        }

        /// <summary>Adds a component without [RequireComponent] and without activation (the copy does that).</summary>
        internal static Component AddRaw(GameObject go, Type type)
        {
            Component component = CreateComponent(go, type);
            go.components.Add(component);
            if (component is MonoBehaviour mb)
            {
                behaviours.Add(mb);
            }
            return component;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ArgumentException("AddComponent needs a concrete component type, not " + type);
            }
            if (go.IsDestroyed)
            {
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return SwapTransform(go, type);
            }
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (required.type != null && !required.type.IsAbstract && go.GetComponent(required.type) == null)
                {
                    AddComponent(go, required.type);
                }
            }
            Component component = AddRaw(go, type);
            ActivateAdded(go);
            return component;
        }

        /// <summary>Keeps one Transform: asking for a RectTransform on a plain one replaces it (object not yet parented).</summary>
        private static Component SwapTransform(GameObject go, Type type)
        {
            Transform old = go.transform;
            if (type.IsInstanceOfType(old))
            {
                return old;
            }
            if (!(old.parent is null) || old.children.Count > 0)
            {
                throw new InvalidOperationException("Add " + type.Name + " to '" + go.name + "' before parenting it, or create it with new GameObject(name, typeof(" + type.Name + ")).");
            }
            var replacement = (Transform)CreateComponent(go, type);
            replacement.CopyLocalFrom(old);
            if (old.notified)
            {
                old.notified = false;
                old.OnActiveChanged(false);
            }
            go.ReplaceTransform(replacement);
            old.IsDestroyed = true;
            ActivateAdded(go);
            return replacement;
        }

        private static void ActivateAdded(GameObject go)
        {
            if (deferDepth > 0)
            {
                MarkPending(go);
            }
            else if (go.live)
            {
                Activate(go);
            }
        }

        private static void MarkPending(GameObject go)
        {
            if (!go.pending)
            {
                go.pending = true;
                pendingObjects.Add(go);
            }
        }

        /// <summary>Recomputes whether the object (and its children) is live and sends the messages.</summary>
        internal static void Refresh(GameObject go)
        {
            bool now = go.activeInHierarchy;
            if (now == go.live)
            {
                return;
            }
            if (now && deferDepth > 0)
            {
                MarkPending(go);
            }
            else if (now)
            {
                go.live = true;
                Activate(go);
            }
            else
            {
                Deactivate(go);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        /// <summary>Awake (once) and OnEnable for each script not yet live, then OnActiveChanged(true) for each.</summary>
        private static void Activate(GameObject go)
        {
            var fresh = new List<Component>();
            foreach (Component c in go.components.ToArray())
            {
                if (!go.live || go.IsDestroyed)
                {
                    break;
                }
                if (c.liveSent || c.IsDestroyed)
                {
                    continue;
                }
                c.liveSent = true;
                fresh.Add(c);
                if (c is MonoBehaviour mb)
                {
                    mb.Wake();
                }
            }
            foreach (Component c in fresh)
            {
                if (go.live && c.liveSent && !c.notified && !c.IsDestroyed)
                {
                    c.notified = true;
                    c.OnActiveChanged(true);
                }
            }
        }

        /// <summary>OnActiveChanged(false) while the object still counts as live, then OnDisable; stops coroutines.</summary>
        private static void Deactivate(GameObject go)
        {
            Component[] components = go.components.ToArray();
            foreach (Component c in components)
            {
                if (c.notified)
                {
                    c.notified = false;
                    c.OnActiveChanged(false);
                }
            }
            go.live = false;
            foreach (Component c in components)
            {
                if (c.liveSent)
                {
                    c.liveSent = false;
                    if (c is MonoBehaviour mb)
                    {
                        mb.UpdateEnabled();
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        /// <summary>Runs <paramref name="build"/> with Awake/OnEnable held back, then sends them in creation order.</summary>
        internal static void Build(Action build)
        {
            deferDepth++;
            try
            {
                build();
            }
            finally
            {
                deferDepth--;
                if (deferDepth == 0)
                {
                    FlushPending();
                }
            }
        }

        private static void FlushPending()
        {
            while (pendingObjects.Count > 0)
            {
                List<GameObject> batch = pendingObjects.OrderBy(g => g.creationIndex).ToList();
                pendingObjects.Clear();
                foreach (GameObject go in batch)
                {
                    go.pending = false;
                }
                foreach (GameObject go in batch)
                {
                    if (!go.IsDestroyed && go.activeInHierarchy)
                    {
                        go.live = true;
                        Activate(go);
                    }
                }
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (obj)
            {
                destroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.IsDestroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyObject(go);
            }
            else if (obj is Component component)
            {
                DestroyComponent(component);
            }
            else
            {
                obj.IsDestroyed = true;
            }
        }

        private static void DestroyObject(GameObject go)
        {
            if (go.destroying)
            {
                return;
            }
            var tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree)
            {
                g.destroying = true;
            }
            foreach (GameObject g in tree)
            {
                if (g.live)
                {
                    Deactivate(g);
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken && !mb.IsDestroyed)
                    {
                        mb.Send("OnDestroy");
                    }
                }
            }
            go.transform.DetachFromParent();
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components)
                {
                    Kill(c);
                }
                g.IsDestroyed = true;
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                CollectTree(child.gameObject, tree);
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component is Transform)
            {
                Debug.LogWarning("A Transform can't be destroyed; destroy its GameObject instead.", component);
                return;
            }
            if (component.notified)
            {
                component.notified = false;
                component.OnActiveChanged(false);
            }
            if (component is MonoBehaviour mb)
            {
                component.liveSent = false;
                mb.UpdateEnabled();
                if (mb.awoken)
                {
                    mb.Send("OnDestroy");
                }
            }
            component.gameObject.components.Remove(component);
            Kill(component);
        }

        private static void Kill(Component component)
        {
            component.liveSent = false;
            component.IsDestroyed = true;
            if (component is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
            }
        }

        private static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void Post(Action action)
        {
            lock (posted)
            {
                posted.Enqueue(action);
            }
        }

        private static void RunPosted()
        {
            Action[] batch;
            lock (posted)
            {
                batch = posted.ToArray();
                posted.Clear();
            }
            foreach (Action action in batch)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>Start (once) for scripts that are live and enabled, then the message to each of them.</summary>
        private static void Dispatch(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.enableSent || mb.IsDestroyed)
                {
                    continue;
                }
                if (!mb.started)
                {
                    mb.started = true;
                    mb.Send("Start");
                    if (!mb.enableSent || mb.IsDestroyed)
                    {
                        continue;
                    }
                }
                if (message != null)
                {
                    mb.Send(message);
                }
            }
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.enableSent && !mb.IsDestroyed)
                {
                    mb.Send(message, arg);
                }
            }
        }

        /// <summary>Resumes each coroutine whose wait is over, at most once a frame (one that waited on a coroutine finished this frame too).</summary>
        private static void RunCoroutines()
        {
            var resumed = new HashSet<Coroutine>();
            bool progress = true;
            while (progress)
            {
                progress = false;
                foreach (Coroutine coroutine in coroutines.ToArray())
                {
                    if (!resumed.Contains(coroutine) && coroutine.Ready)
                    {
                        resumed.Add(coroutine);
                        coroutine.Step();
                        progress = true;
                    }
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static void RunInvokes()
        {
            double now = Now;
            List<PendingInvoke> due = invokes.Where(i => i.due <= now + 1e-6).OrderBy(i => i.due).ToList();
            foreach (PendingInvoke invoke in due)
            {
                if (!invokes.Remove(invoke) || invoke.target.IsDestroyed)
                {
                    continue;
                }
                if (invoke.target.Has(invoke.method))
                {
                    invoke.target.Send(invoke.method);
                }
                else
                {
                    Debug.LogError("Trying to Invoke method: " + invoke.target.GetType().Name + "." + invoke.method + " couldn't be called.", invoke.target);
                }
            }
        }

        /// <summary>One 1/60 s frame in the engine's order.</summary>
        internal static void Frame()
        {
            Time.frames++;
            // Real time advances by the fixed FrameStep here, not by the wall clock as in Unity,
            // so every frame lasts exactly that long.
            Time.realtime += Time.FrameStep;
            objects.RemoveAll(g => g.IsDestroyed);
            behaviours.RemoveAll(b => b.IsDestroyed);
            invokes.RemoveAll(i => i.target.IsDestroyed);
            RunPosted();
            Dispatch(null);
            while ((Time.fixedSteps + 1) * Time.FixedStep <= Now + 1e-9)
            {
                Time.fixedSteps++;
                Time.inFixedStep = true;
                try
                {
                    Dispatch("FixedUpdate");
                    EngineHost.RaiseAfterFixedStep();
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }
            Dispatch("Update");
            RunCoroutines();
            RunInvokes();
            Dispatch("LateUpdate");
            FlushDestroys();
            LoadRequestedScene();
            Input.EndFrame();
        }

        internal static void RequestScene(string name, AsyncOperation operation)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.", null);
                return;
            }
            requestedScene = name;
            if (operation != null)
            {
                requestedOperations.Add(operation);
            }
        }

        private static void LoadRequestedScene()
        {
            if (requestedScene == null)
            {
                return;
            }
            string name = requestedScene;
            AsyncOperation[] operations = requestedOperations.ToArray();
            requestedScene = null;
            requestedOperations.Clear();
            LoadScene(name);
            foreach (AsyncOperation operation in operations)
            {
                // Each waiting operation is done once the scene is built at the end of the
                // requesting frame; Unity's asynchronous load finishes over later frames.
                operation.isDone = true;
            }
        }

        /// <summary>Destroys every scene root (not kept ones, not assets), then builds the scene.</summary>
        internal static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                throw new ArgumentException("Scene '" + name + "' is not registered.", nameof(name));
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.IsDestroyed && go.transform.parent is null && !go.kept && !go.asset)
                {
                    DestroyNow(go);
                }
            }
            Build(build);
        }

        /// <summary>Destroys everything (assets too) and forgets all engine state.</summary>
        internal static void Reset()
        {
            deferDepth = 0;
            pendingObjects.Clear();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.IsDestroyed && go.transform.parent is null)
                {
                    DestroyNow(go);
                }
            }
            FlushDestroys();
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            lock (posted)
            {
                posted.Clear();
            }
            scenes.Clear();
            requestedScene = null;
            requestedOperations.Clear();
            Time.Reset();
        }
    }
}
