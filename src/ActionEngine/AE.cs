using System;
using UnityEngine;

namespace ActionEngine
{
    /// <summary>
    /// Makes actions and plays them: <see cref="Play"/> on a runner that belongs to the current scene
    /// (a scene load ends it), <see cref="EnqueueAsForever"/> on one kept across scene loads.
    /// </summary>
    public static class AE
    {
        private static ActionRunner sceneRunner;
        private static ActionRunner foreverRunner;

        /// <summary>
        /// The runner kept across scene loads, made again when it is gone.
        /// </summary>
        internal static ActionRunner ForeverRunner
        {
            get
            {
                if (foreverRunner == null)
                {
                    foreverRunner = CreateRunner("ActionEngine (forever)");
                    UnityEngine.Object.DontDestroyOnLoad(foreverRunner.gameObject);
                }
                return foreverRunner;
            }
        }

        /// <summary>
        /// The runner of the current scene, made again when a scene load has destroyed it.
        /// </summary>
        private static ActionRunner SceneRunner
        {
            get
            {
                if (sceneRunner == null)
                {
                    sceneRunner = CreateRunner("ActionEngine");
                }
                return sceneRunner;
            }
        }

        /// <summary>
        /// Plays the action on the scene's runner through the instance (a new one when null) and
        /// returns that instance; whatever the instance played before is stopped first.
        /// </summary>
        public static ActionInstance Play(ActionBase action, ActionInstance instance = null)
        {
            ActionInstance played = instance ?? new ActionInstance();
            played.Bind(action);
            played.Start(SceneRunner);
            return played;
        }

        /// <summary>
        /// Binds the action to the instance (a new one when null); its Play runs it on the runner kept
        /// across scene loads. Whatever the instance played before is stopped at once.
        /// </summary>
        public static ActionInstance EnqueueAsForever(ActionBase action, ActionInstance instance = null)
        {
            ActionInstance enqueued = instance ?? new ActionInstance();
            enqueued.Bind(action);
            return enqueued;
        }

        /// <summary>
        /// Waits for the given number of seconds.
        /// </summary>
        public static ActionBase Delay(float duration)
        {
            return new DelayAction(duration);
        }

        /// <summary>
        /// Runs the callback once, taking no time.
        /// </summary>
        public static ActionBase Script(Action script)
        {
            return new ScriptAction(script);
        }

        /// <summary>
        /// Runs the actions one after another.
        /// </summary>
        public static SequenceAction Sequence(params ActionBase[] actions)
        {
            return new SequenceAction(actions);
        }

        /// <summary>
        /// Runs the actions together, until the last of them has finished.
        /// </summary>
        public static ParallelAction Parallel(params ActionBase[] actions)
        {
            return new ParallelAction(actions);
        }

        /// <summary>
        /// Runs the actions in sequence, as many times as SetLoops says (once unless it says).
        /// </summary>
        public static RepeatAction Repeat(params ActionBase[] actions)
        {
            return new RepeatAction(actions);
        }

        /// <summary>
        /// Tweens a float from the getter's value at the start to <paramref name="endValue"/>.
        /// </summary>
        public static TweenAction Tween(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new FloatTween(getter, setter, endValue, duration);
        }

        /// <summary>
        /// Shakes a Vector3 around its value at the start: random offsets up to
        /// <paramref name="strength"/>, <paramref name="vibrato"/> a second, fading out to none.
        /// </summary>
        public static ActionBase ShakeTween(Func<Vector3> getter, Action<Vector3> setter, Vector3 strength,
            float vibrato, float duration)
        {
            return new ShakeAction(getter, setter, strength, vibrato, duration);
        }

        private static ActionRunner CreateRunner(string name)
        {
            GameObject runnerObject = new GameObject(name);
            return runnerObject.AddComponent<ActionRunner>();
        }
    }
}
