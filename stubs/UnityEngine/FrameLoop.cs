// Stand-in for the Unity engine, which can't be had here: its player loop, which runs frames on one thread.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames on the thread that calls Run, as that thread's SynchronizationContext: work posted from any
    /// thread, such as an async continuation, runs at the next frame, and an exception it throws is printed.
    /// </summary>
    public sealed class FrameLoop : SynchronizationContext
    {
        const int FRAME_TIME = 16;

        internal static bool quitting;

        readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> work = new ConcurrentQueue<(SendOrPostCallback, object)>();

        public void Post(Action action) => Post(_ => action(), null);

        public override void Post(SendOrPostCallback callback, object state) => work.Enqueue((callback, state));

        /// <summary>
        /// Runs frames, calling stop after each, until it returns true or a script calls Application.Quit; tells
        /// whether Application.Quit ended it.
        /// </summary>
        public bool Run(Func<bool> stop)
        {
            SynchronizationContext previous = Current;
            SetSynchronizationContext(this);
            quitting = false;
            Stopwatch clock = Stopwatch.StartNew();
            try
            {
                while (true)
                {
                    Thread.Sleep(FRAME_TIME);
                    Time.deltaTime = (float)clock.Elapsed.TotalSeconds;
                    clock.Restart();

                    // What this work posts, such as a Task.Yield, waits for the next frame.
                    for (int count = work.Count; count > 0 && work.TryDequeue(out var item); count--)
                    {
                        try
                        {
                            item.callback(item.state);
                        }
                        catch (Exception e)
                        {
                            Debug.Log($"{e.GetType().Name}: {e.Message}");
                        }
                    }

                    if (stop() || quitting)
                    {
                        return quitting;
                    }
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }
    }
}
