// Stand-in for the parts of Android (Mono.Android) the head uses: Activity, Bundle, the
// Resource id manager, the main thread's Looper and the push service's device token.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Android.OS
{
    public class Bundle
    {
    }

    /// <summary>
    /// The main thread's message queue: posted actions and timers run one at a time on the
    /// thread that prepared it, as Android's main Looper runs the UI thread.
    /// </summary>
    public sealed class Looper
    {
        private static readonly TimeSpan Poll = TimeSpan.FromMilliseconds(50);
        private readonly PriorityQueue<Action, (DateTime, long)> queue = new PriorityQueue<Action, (DateTime, long)>();
        private readonly Thread thread = Thread.CurrentThread;
        private long posted;
        private bool quit;

        public static Looper MainLooper { get; private set; }

        public bool IsCurrentThread => Thread.CurrentThread == thread;

        /// <summary>
        /// Makes the calling thread the main thread, with a new queue, and makes async
        /// continuations on it come back through the queue.
        /// </summary>
        public static void PrepareMainLooper()
        {
            MainLooper = new Looper();
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext(MainLooper));
        }

        /// <summary>Runs the main queue until Quit is called.</summary>
        public static void Loop()
        {
            MainLooper.RunUntil(() => MainLooper.quit, Timeout.InfiniteTimeSpan);
        }

        public void Quit()
        {
            Post(() => quit = true);
        }

        public void Post(Action action)
        {
            PostDelayed(action, TimeSpan.Zero);
        }

        public void PostDelayed(Action action, TimeSpan delay)
        {
            lock (queue)
            {
                queue.Enqueue(action, (DateTime.UtcNow + delay, posted++));
                Monitor.PulseAll(queue);
            }
        }

        /// <summary>
        /// Runs the queue on this thread until the condition holds; false if the timeout passed
        /// first. An action that throws ends the run, as an uncaught exception ends the app.
        /// </summary>
        public bool RunUntil(Func<bool> condition, TimeSpan timeout)
        {
            if (!IsCurrentThread)
                throw new InvalidOperationException("The queue runs on the main thread only.");
            DateTime deadline = timeout == Timeout.InfiniteTimeSpan ? DateTime.MaxValue : DateTime.UtcNow + timeout;
            while (!condition())
            {
                if (DateTime.UtcNow >= deadline)
                    return false;
                Next(deadline)?.Invoke();
            }
            return true;
        }

        /// <summary>
        /// The next due action, or null once the deadline or a short poll passed (for conditions
        /// that other threads make true).
        /// </summary>
        private Action Next(DateTime deadline)
        {
            lock (queue)
            {
                DateTime now = DateTime.UtcNow;
                TimeSpan wait = deadline - now < Poll ? deadline - now : Poll;
                if (queue.TryPeek(out _, out (DateTime Due, long) next) && next.Due - now < wait)
                    wait = next.Due - now;
                if (wait > TimeSpan.Zero)
                    Monitor.Wait(queue, wait);
                return queue.TryPeek(out _, out next) && next.Due <= DateTime.UtcNow ? queue.Dequeue() : null;
            }
        }

        private sealed class MainThreadContext : SynchronizationContext
        {
            private readonly Looper looper;

            public MainThreadContext(Looper looper)
            {
                this.looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                looper.Post(() => d(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>On a phone this maps library resource ids to the app's; here there are none.</summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.App
{
    using Android.OS;

    public class Activity
    {
        /// <summary>What Android calls to create the activity.</summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }
    }

    /// <summary>
    /// The platform's push service: it issues this install a device token once and keeps it.
    /// </summary>
    public static class PushTokenService
    {
        public static string Token
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "android-push");
                string file = Path.Combine(folder, "push-token");
                if (!File.Exists(file))
                {
                    Directory.CreateDirectory(folder);
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(file).Trim();
            }
        }
    }
}
