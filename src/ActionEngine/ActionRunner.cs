using System;
using System.Collections.Generic;
using UnityEngine;

namespace ActionEngine
{
    /// <summary>
    /// The behaviour that ticks the playing action instances every frame with Time.deltaTime.
    /// </summary>
    internal sealed class ActionRunner : MonoBehaviour
    {
        private readonly List<ActionInstance> playing = new List<ActionInstance>();

        internal void Add(ActionInstance instance)
        {
            playing.Add(instance);
        }

        internal void Remove(ActionInstance instance)
        {
            playing.Remove(instance);
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            // A copy, because actions may kill, complete or start instances while they run.
            ActionInstance[] current = playing.ToArray();
            foreach (ActionInstance instance in current)
            {
                try
                {
                    instance.Tick(this, deltaTime);
                }
                catch (Exception e)
                {
                    // A failing action is dropped and reported; the others run on.
                    instance.Kill();
                    Debug.LogException(e);
                }
            }
        }

        private void OnDestroy()
        {
            // Destroyed with its scene: what it ran stops, and waits on it end.
            foreach (ActionInstance instance in playing.ToArray())
            {
                instance.Kill();
            }
            playing.Clear();
        }
    }
}
