// Stand-in for the Firebase SDK's Firebase.Extensions.TaskExtension (continuations on Unity's main thread): not the real SDK.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Extensions
{
    /// <summary>
    /// Runs a task's continuation on the main thread: from the start-of-frame queue of the first
    /// frame after the task has finished, never on another thread.
    /// </summary>
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation)
        {
            return PostWhenDone(task, () => continuation(task));
        }

        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            return PostWhenDone(task, () => continuation(task));
        }

        /// <summary>
        /// Posts a check to the next frame; while the task is still running the check posts itself
        /// again, so the continuation runs on the main thread once the task is done.
        /// </summary>
        private static Task PostWhenDone(Task task, Action continuation)
        {
            var done = new TaskCompletionSource<bool>();
            Action check = null;
            check = () =>
            {
                if (!task.IsCompleted)
                {
                    EngineHost.Post(check);
                    return;
                }
                continuation();
                done.SetResult(true);
            };
            EngineHost.Post(check);
            return done.Task;
        }
    }
}
