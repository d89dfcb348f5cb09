// Stand-in for Unity's UnityEngine.ParticleSystemStopBehavior: not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// How a particle system stops.
    /// </summary>
    public enum ParticleSystemStopBehavior
    {
        /// <summary>Stop emitting and clear the particles.</summary>
        StopEmittingAndClear = 0,

        /// <summary>Stop emitting; live particles finish.</summary>
        StopEmitting = 1,
    }
}
