// Stand-in for the Android host: the main thread and its message queue (android.os.Looper).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

[assembly: InternalsVisibleTo("Device")]

namespace Android.OS
{
    public sealed class Looper
    {
        private readonly List<(long Due, Action Work)> _queue = new List<(long, Action)>();
        private Thread _thread;
        private bool _busy;
        private long _lastWork;

        private Looper()
        {
        }

        public static Looper MainLooper { get; } = new Looper();

        internal bool IsCurrent
        {
            get { return Thread.CurrentThread == _thread; }
        }

        internal void Post(Action work, long delayMillis)
        {
            lock (_queue)
            {
                if (_thread == null)
                {
                    // The main thread is a background thread started by the first post, whereas
                    // Android's main looper runs on the process's existing main thread.
                    _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                    _thread.Start();
                }
                long due = System.Environment.TickCount64 + Math.Max(0, delayMillis);
                int i = _queue.FindLastIndex(q => q.Due <= due) + 1;
                _queue.Insert(i, (due, work));
                Monitor.PulseAll(_queue);
            }
        }

        // Runs work on the main thread and returns when it is done.
        internal void Invoke(Action work)
        {
            if (IsCurrent)
            {
                work();
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        work();
                    }
                    finally
                    {
                        done.Set();
                    }
                }, 0);
                done.Wait();
            }
        }

        // True once nothing has run for quietMillis and nothing is due within lookAheadMillis.
        internal bool WaitIdle(int quietMillis, int lookAheadMillis, int timeoutMillis)
        {
            long deadline = System.Environment.TickCount64 + timeoutMillis;
            // The app's worker threads are quiet too when the process has used almost no processor time for a while.
            long cpuSince = System.Environment.TickCount64;
            TimeSpan cpu = System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime;
            lock (_queue)
            {
                while (true)
                {
                    long now = System.Environment.TickCount64;
                    bool dueSoon = _queue.Count > 0 && _queue[0].Due <= now + lookAheadMillis;
                    if (!_busy && !dueSoon && now - _lastWork >= quietMillis && now - cpuSince >= quietMillis)
                    {
                        TimeSpan used = System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime;
                        if ((used - cpu).TotalMilliseconds < quietMillis / 10)
                        {
                            return true;
                        }
                        cpu = used;
                        cpuSince = now;
                    }
                    if (now >= deadline)
                    {
                        return false;
                    }
                    Monitor.Wait(_queue, 20);
                }
            }
        }

        private void Loop()
        {
            while (true)
            {
                Action work;
                lock (_queue)
                {
                    while (_queue.Count == 0 || _queue[0].Due > System.Environment.TickCount64)
                    {
                        Monitor.Wait(_queue, _queue.Count == 0 ? 1000 : (int)Math.Max(1, _queue[0].Due - System.Environment.TickCount64));
                    }
                    work = _queue[0].Work;
                    _queue.RemoveAt(0);
                    _busy = true;
                }
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    // An exception from posted work is handed to Android.App.Host.Crash and the
                    // loop goes on, rather than leaving the loop as on Android.
                    Android.App.Host.Crash(e);
                }
                lock (_queue)
                {
                    _busy = false;
                    _lastWork = System.Environment.TickCount64;
                    Monitor.PulseAll(_queue);
                }
            }
        }
    }
}
