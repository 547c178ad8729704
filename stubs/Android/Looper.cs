// Stand-in for Android's main thread: Android.OS.Looper (the main looper that runs posted work in
// time order on one thread) and Android.OS.Handler (posts to it, drops what it posted). Not Android's code.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper
    {
        public static Looper MainLooper { get; } = new Looper();

        readonly SortedList<(long due, long seq), Action> queue = new SortedList<(long, long), Action>();
        readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        readonly Thread thread;
        long seq;

        Looper()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsCurrentThread => Thread.CurrentThread == thread;

        /// <summary>Runs the action on the main thread after delayMillis.</summary>
        public void Post(Action action, long delayMillis = 0)
        {
            lock (queue)
            {
                queue.Add((clock.ElapsedMilliseconds + Math.Max(0, delayMillis), seq++), action);
                Monitor.Pulse(queue);
            }
        }

        /// <summary>Runs the function on the main thread and waits for its result.</summary>
        public T Invoke<T>(Func<T> func)
        {
            if (IsCurrentThread) return func();
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { result = func(); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
            }
            if (error != null) throw new AggregateException(error);
            return result;
        }

        public void Invoke(Action action) => Invoke<object>(() => { action(); return null; });

        void Loop()
        {
            while (true)
            {
                Action next;
                lock (queue)
                {
                    while (true)
                    {
                        long wait = -1;
                        if (queue.Count > 0)
                        {
                            wait = queue.Keys[0].due - clock.ElapsedMilliseconds;
                            if (wait <= 0)
                            {
                                next = queue.Values[0];
                                queue.RemoveAt(0);
                                break;
                            }
                        }
                        Monitor.Wait(queue, wait < 0 ? Timeout.Infinite : (int)Math.Min(wait, int.MaxValue));
                    }
                }
                try { next(); }
                catch (Exception e) { Console.Error.WriteLine("E/AndroidRuntime: exception on main thread: " + e); }
            }
        }
    }

    public class Handler
    {
        int removed;
        public bool PostDelayed(Action action, long delayMillis) { int posted = removed; Looper.MainLooper.Post(() => { if (posted == removed) action(); }, delayMillis); return true; }
        /// <summary>Drops what this handler posted and has not run (the head passes no token).</summary>
        public void RemoveCallbacksAndMessages(object token) => removed++;
    }
}
