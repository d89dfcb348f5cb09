// Stand-in for Unity's coroutine types (YieldInstruction, Coroutine, WaitForSeconds): not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of the values a coroutine can yield to wait.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Waits for that many seconds of game time.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A running coroutine; yielding it waits until it has finished.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private int resumeFrame;
        private double resumeTime;
        private Coroutine waitCoroutine;
        private AsyncOperation waitOperation;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool done { get; private set; }

        /// <summary>True when the current wait is over.</summary>
        internal bool Ready
        {
            get
            {
                if (done || Time.frames < resumeFrame || World.Now < resumeTime - 1e-6)
                {
                    return false;
                }
                return (waitCoroutine == null || waitCoroutine.done) && (waitOperation == null || waitOperation.isDone);
            }
        }

        internal void Stop()
        {
            done = true;
            stack.Clear();
            owner.coroutines.Remove(this);
        }

        /// <summary>Runs the routine until it waits or ends; a yielded IEnumerator runs nested.</summary>
        internal void Step()
        {
            waitCoroutine = null;
            waitOperation = null;
            resumeTime = 0;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                resumeFrame = Time.frames + 1;
                if (current is WaitForSeconds wait)
                {
                    resumeTime = World.Now + wait.seconds;
                }
                waitCoroutine = current as Coroutine;
                waitOperation = current as AsyncOperation;
                return;
            }
        }
    }
}
