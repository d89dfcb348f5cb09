// Stand-in for Unity's UnityEngine.Time (1/60 s frames, 0.02 s fixed steps): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// Game time, advanced by the host's frames; inside FixedUpdate it reports the fixed step.
    /// </summary>
    public static class Time
    {
        internal const double FrameStep = 1.0 / 60.0;
        internal const double FixedStep = 0.02;

        internal static int frames;
        internal static int fixedSteps;
        internal static double realtime;
        internal static bool inFixedStep;

        /// <summary>Game time in seconds (the fixed-step time inside FixedUpdate).</summary>
        public static float time
        {
            get { return (float)(inFixedStep ? fixedSteps * FixedStep : World.Now); }
        }

        /// <summary>The frame's length, or the fixed step inside FixedUpdate.</summary>
        public static float deltaTime
        {
            get { return (float)(inFixedStep ? FixedStep : FrameStep); }
        }

        public static float fixedDeltaTime
        {
            get { return (float)FixedStep; }
        }

        /// <summary>Real time: frames plus the time the host spent paused.</summary>
        public static float realtimeSinceStartup
        {
            get { return (float)realtime; }
        }

        internal static void Reset()
        {
            frames = 0;
            fixedSteps = 0;
            realtime = 0;
            inFixedStep = false;
        }
    }
}
