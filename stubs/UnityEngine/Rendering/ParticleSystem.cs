// Stand-in for Unity's UnityEngine.ParticleSystem (particle effects): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// Emits nothing; Play makes it playing for <see cref="duration"/> seconds of game time, then it
    /// stops by itself.
    /// </summary>
    public class ParticleSystem : Component
    {
        /// <summary>Seconds of game time a Play lasts.</summary>
        public float duration = 1f;

        private bool playing;
        private float stopTime;

        /// <summary>Whether it is playing (started and its duration not yet over).</summary>
        public bool isPlaying
        {
            get { return playing && Time.time < stopTime; }
        }

        /// <summary>Starts playing, also the particle systems below it when <paramref name="withChildren"/>.</summary>
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.playing = true;
                system.stopTime = Time.time + system.duration;
            }
        }

        /// <summary>Stops playing, also the particle systems below it when <paramref name="withChildren"/>.</summary>
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.playing = false;
            }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
