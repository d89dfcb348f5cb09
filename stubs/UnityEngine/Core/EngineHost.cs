// Stand-in for the Unity player/editor driving the engine (frames, scenes, prefab assets, input, pause): not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The host side of the engine stand-in: what the Unity player and the editor would do. Used by the
    /// example program and the tests.
    /// </summary>
    public static class EngineHost
    {
        internal static readonly List<string> openedUrls = new List<string>();
        private static string persistentDataPath = NewDataPath();

        /// <summary>Raised at the end of <see cref="Reset"/>: other stand-ins clear their own state.</summary>
        public static event Action OnReset;

        /// <summary>Raised after each fixed step's FixedUpdate messages (physics runs here).</summary>
        internal static event Action AfterFixedStep;

        /// <summary>Application.isEditor.</summary>
        public static bool IsEditor { get; set; }

        /// <summary>Application.persistentDataPath (the folder is created when set).</summary>
        public static string PersistentDataPath
        {
            get { return persistentDataPath; }
            set
            {
                Directory.CreateDirectory(value);
                persistentDataPath = value;
            }
        }

        /// <summary>Every address passed to Application.OpenURL since the last reset.</summary>
        public static IReadOnlyList<string> OpenedUrls
        {
            get { return openedUrls; }
        }

        /// <summary>
        /// Destroys every object (assets too) and resets time, scenes, layers, keys, the log filter, the editor
        /// flag, the data path (a new temporary folder) and the start-of-frame queue; then raises <see cref="OnReset"/>.
        /// </summary>
        public static void Reset()
        {
            World.Reset();
            Input.Reset();
            LayerMask.Reset();
            Debug.Reset();
            IsEditor = false;
            persistentDataPath = NewDataPath();
            openedUrls.Clear();
            Application.targetFrameRate = -1;
            OnReset?.Invoke();
        }

        /// <summary>Runs <paramref name="build"/> with Awake/OnEnable deferred; then they run in creation order.</summary>
        public static void Build(Action build)
        {
            World.Build(build);
        }

        /// <summary>Makes the root and its children a prefab asset: in no scene, never awoken, never found.</summary>
        public static void MarkAsset(GameObject root)
        {
            root.asset = true;
            World.Refresh(root);
        }

        /// <summary>Registers the builder of a scene (run inside <see cref="Build"/> when the scene loads).</summary>
        public static void RegisterScene(string name, Action build)
        {
            World.scenes[name] = build;
        }

        /// <summary>Loads the scene now: every object of the old scene is destroyed, then the builder runs.</summary>
        public static void LoadScene(string name)
        {
            World.LoadScene(name);
        }

        /// <summary>One frame of 1/60 s.</summary>
        public static void Frame()
        {
            World.Frame();
        }

        /// <summary>Frames for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60 - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                World.Frame();
            }
        }

        /// <summary>The app goes to the background for <paramref name="seconds"/> of real time, then comes back.</summary>
        public static void Pause(float seconds)
        {
            World.SendToAll("OnApplicationPause", true);
            Time.realtime += seconds;
            World.SendToAll("OnApplicationPause", false);
        }

        public static void SetKey(KeyCode key, bool down)
        {
            Input.SetKey(key, down);
        }

        /// <summary>Names a layer (the project's layer settings).</summary>
        public static void SetLayer(int index, string name)
        {
            LayerMask.SetLayer(index, name);
        }

        /// <summary>Queues an action for the start of the next frame.</summary>
        public static void Post(Action action)
        {
            World.Post(action);
        }

        /// <summary>Every live scene or kept object (not assets), in creation order.</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            return World.objects.Where(g => !g.IsDestroyed && !g.IsAsset).ToList();
        }

        /// <summary>The first live, non-asset object with that name, active or not.</summary>
        public static GameObject Find(string name)
        {
            return World.objects.FirstOrDefault(g => !g.IsDestroyed && g.name == name && !g.IsAsset);
        }

        internal static void RaiseAfterFixedStep()
        {
            AfterFixedStep?.Invoke();
        }

        private static string NewDataPath()
        {
            return Path.Combine(Path.GetTempPath(), "engine-data", Guid.NewGuid().ToString("N"));
        }
    }
}
