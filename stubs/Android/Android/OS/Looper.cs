// Stands in for Mono.Android's Android.OS.Looper and Handler: the app's main (UI) thread queue.
// Host entries: Looper.PrepareMainLooper() makes the calling thread the main thread (work posted
// from then on is queued); Looper.Loop() runs the queue on it, with a SynchronizationContext so
// awaits return to it, until Looper.MainLooper.Quit(). While there is no main thread, posted work
// runs at once on the posting thread. Each time the queue runs empty, its idle handlers run.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private Thread _thread;
        private bool _quit;

        private Looper()
        {
        }

        public static Looper MainLooper { get; } = new Looper();

        public MessageQueue Queue { get; } = new MessageQueue();

        /// <summary>
        /// Calling this again from the same thread is accepted here, whereas Android throws when
        /// the main looper has already been prepared.
        /// </summary>
        public static void PrepareMainLooper()
        {
            MainLooper.Bind();
        }

        public static void Loop()
        {
            MainLooper.Run();
        }

        /// <summary>Ends Loop once the work already queued has run.</summary>
        public void Quit()
        {
            // Android does not allow the main looper to quit and throws an IllegalStateException;
            // this stub lets Loop end instead.
            Post(() => _quit = true);
        }

        internal bool IsCurrentThread => _thread == null || _thread == Thread.CurrentThread;

        internal void Post(Action action)
        {
            if (_thread == null)
            {
                action();
                return;
            }

            _queue.Add(action);
        }

        private void Bind()
        {
            if (_thread != null && _thread != Thread.CurrentThread)
            {
                throw new InvalidOperationException("The main looper belongs to another thread");
            }

            _thread = Thread.CurrentThread;
        }

        private void Run()
        {
            Bind();
            var previous = SynchronizationContext.Current;
            _quit = false;
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext(this));
            try
            {
                while (!_quit)
                {
                    _queue.Take()();
                    if (_queue.Count == 0)
                    {
                        Queue.Idle();
                    }
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                _thread = null;
            }
        }

        private sealed class MainThreadContext : SynchronizationContext
        {
            private readonly Looper _looper;

            public MainThreadContext(Looper looper)
            {
                _looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                _looper.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (_looper.IsCurrentThread)
                {
                    d(state);
                    return;
                }

                using (var done = new ManualResetEventSlim())
                {
                    _looper.Post(() =>
                    {
                        try
                        {
                            d(state);
                        }
                        finally
                        {
                            done.Set();
                        }
                    });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }

    public sealed class MessageQueue : Java.Lang.Object
    {
        private readonly List<IIdleHandler> _idleHandlers = new List<IIdleHandler>();

        public interface IIdleHandler
        {
            /// <summary>Runs when the queue has no more work; false removes the handler.</summary>
            bool QueueIdle();
        }

        public void AddIdleHandler(IIdleHandler handler)
        {
            _idleHandlers.Add(handler);
        }

        internal void Idle()
        {
            _idleHandlers.RemoveAll(handler => !handler.QueueIdle());
        }
    }

    public class Handler : Java.Lang.Object
    {
        private static readonly HashSet<Timer> Pending = new HashSet<Timer>();
        private readonly Looper _looper;

        public Handler(Looper looper)
        {
            _looper = looper;
        }

        /// <summary>
        /// This always returns true, and it runs the action at once when no thread is bound;
        /// Android queues it and returns false when the looper is quitting.
        /// </summary>
        public bool Post(Action action)
        {
            _looper.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                lock (Pending)
                {
                    Pending.Remove(timer);
                }

                timer.Dispose();
                _looper.Post(action);
            });
            lock (Pending)
            {
                Pending.Add(timer);
            }

            timer.Change(Math.Max(0, delayMillis), Timeout.Infinite);
            return true;
        }
    }
}
