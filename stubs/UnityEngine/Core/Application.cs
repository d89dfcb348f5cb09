// Stand-in for Unity's UnityEngine.Application (editor flag, data path, frame rate, OpenURL): not the real engine.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// The running application; the host decides whether it is the editor and where data is kept.
    /// </summary>
    public static class Application
    {
        /// <summary>Set by the host (EngineHost.IsEditor).</summary>
        public static bool isEditor
        {
            get { return EngineHost.IsEditor; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>The host's data folder (EngineHost.PersistentDataPath), created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(EngineHost.PersistentDataPath);
                return EngineHost.PersistentDataPath;
            }
        }

        /// <summary>Kept only: frames are driven by the host.</summary>
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Records the address (EngineHost.OpenedUrls) and prints it.</summary>
        public static void OpenURL(string url)
        {
            EngineHost.openedUrls.Add(url);
            Console.WriteLine("[OpenURL] " + url);
        }
    }
}
