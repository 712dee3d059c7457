// Stand-in for the phone's platform (the Android/iOS head): the phone's main (UI) thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// One thread that runs posted work in order, as a phone's UI thread does. It is its own
    /// SynchronizationContext, so an await on it comes back to it, and it counts the async void
    /// methods started on it, so the host can wait until everything started there has ended.
    /// </summary>
    internal sealed class MainThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly List<Exception> _errors = new List<Exception>();
        private readonly object _lock = new object();
        private readonly Thread _thread;

        // Queued items, the running one and async void methods not yet ended.
        private int _pending;

        public MainThread()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "Main thread" };
            _thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        public override void Post(SendOrPostCallback d, object state)
        {
            OperationStarted();
            _queue.Add(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }

            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                Post(s =>
                {
                    try { d(s); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                }, state);
                done.Wait();

                if (error != null)
                {
                    ExceptionDispatchInfo.Capture(error).Throw();
                }
            }
        }

        public override void OperationStarted()
        {
            lock (_lock)
            {
                _pending++;
            }
        }

        public override void OperationCompleted()
        {
            lock (_lock)
            {
                _pending--;
                Monitor.PulseAll(_lock);
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Waits until nothing is queued or running and every async void method started here has
        /// ended; then throws the first exception that went unhandled on this thread, if any (on
        /// a phone it would have ended the app). Not to be called on this thread.
        /// </summary>
        public void WaitIdle(TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;

            lock (_lock)
            {
                while (_pending > 0)
                {
                    var left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(_lock, left))
                    {
                        throw new TimeoutException($"The main thread did not settle within {timeout}.");
                    }
                }

                if (_errors.Count > 0)
                {
                    var error = _errors[0];
                    _errors.Clear();
                    ExceptionDispatchInfo.Capture(error).Throw();
                }
            }
        }

        private void Loop()
        {
            SetSynchronizationContext(this);

            foreach (var work in _queue.GetConsumingEnumerable())
            {
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    Console.WriteLine($"[main thread] unhandled: {e}");
                    lock (_lock)
                    {
                        _errors.Add(e);
                    }
                }

                OperationCompleted();
            }
        }
    }
}
