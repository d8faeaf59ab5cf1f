// Stand-in for Silverlight's UI thread (System.Windows.Threading): one queue that the console host
// runs, a SynchronizationContext on it (so WebClient, BackgroundWorker and await complete there),
// and timers that run on the host's clock.
using System;
using System.Collections.Generic;
using System.Threading;

namespace System.Windows.Threading
{
    public partial class Dispatcher
    {
        private static Dispatcher _current = new Dispatcher();
        public static Dispatcher Current { get { return _current; } }

        private readonly Queue<Action> _queue = new Queue<Action>();
        private readonly List<DispatcherTimer> _timers = new List<DispatcherTimer>();
        internal Thread Thread;
        internal readonly UISynchronizationContext Context;
        /// <summary>The host's clock, in milliseconds; `wait` moves it on.</summary>
        internal long Now;
        /// <summary>Called with an exception that a queued action let escape.</summary>
        internal static Action<Exception> Unhandled;

        private Dispatcher() { Context = new UISynchronizationContext(this); }

        /// <summary>A new UI thread for a new start of an app: the calling thread.</summary>
        internal static void Reset()
        {
            _current = new Dispatcher();
            _current.Attach();
        }

        internal void Attach()
        {
            Thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(Context);
        }

        public bool CheckAccess() { return Thread == null || Thread == Thread.CurrentThread; }

        public void BeginInvoke(Action a)
        {
            lock (_queue) { _queue.Enqueue(a); Monitor.PulseAll(_queue); }
        }

        public void BeginInvoke(Delegate d, params object[] args)
        {
            BeginInvoke(() => d.DynamicInvoke(args));
        }


        internal static void Run(Action a)
        {
            try { a(); }
            catch (Exception ex)
            {
                if (ex is System.Reflection.TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                if (Unhandled == null || ex is PhoneStandIn.PhoneHost.CommandException) throw;
                Unhandled(ex);
            }
        }

        /// <summary>Runs every queued action, including those that the actions queue.</summary>
        public void Pump()
        {
            Attach();
            while (true)
            {
                Action a;
                lock (_queue)
                {
                    if (_queue.Count == 0) return;
                    a = _queue.Dequeue();
                }
                Run(a);
            }
        }

        /// <summary>
        /// Lets ms milliseconds pass: the UI thread runs what is queued (from background work too)
        /// and the timers that fall due, in order, until that much time has gone by.
        /// </summary>
        public void Wait(int ms)
        {
            long start = Now, target = Now + ms;
            var started = DateTime.UtcNow;
            while (true)
            {
                Pump();
                long now = Math.Min(target, start + (long)(DateTime.UtcNow - started).TotalMilliseconds);
                TickTimersUntil(now);
                Now = now;
                if (now >= target) break;
                lock (_queue) { if (_queue.Count == 0) Monitor.Wait(_queue, (int)Math.Min(20, target - now)); }
            }
            Pump();
        }

        private void TickTimersUntil(long until)
        {
            while (TickNextTimer(until)) { }
        }

        private bool TickNextTimer(long until)
        {
            DispatcherTimer next = null;
            foreach (var t in _timers)
                if (t.IsEnabled && t.Due <= until && (next == null || t.Due < next.Due)) next = t;
            if (next == null) return false;
            if (next.Due > Now) Now = next.Due;
            next.Due = Now + Math.Max(1, (long)next.Interval.TotalMilliseconds);
            Run(next.RaiseTick);
            Pump();
            return true;
        }

        internal void AddTimer(DispatcherTimer t) { if (!_timers.Contains(t)) _timers.Add(t); }
    }

    public class DispatcherTimer
    {
        private readonly Dispatcher _dispatcher = Dispatcher.Current;
        internal long Due;
        public TimeSpan Interval { get; set; }
        public bool IsEnabled { get; private set; }
        public event EventHandler Tick;

        public void Start()
        {
            IsEnabled = true;
            Due = _dispatcher.Now + Math.Max(1, (long)Interval.TotalMilliseconds);
            _dispatcher.AddTimer(this);
        }

        public void Stop() { IsEnabled = false; }

        internal void RaiseTick() { if (IsEnabled && Tick != null) Tick(this, EventArgs.Empty); }
    }

    internal class UISynchronizationContext : SynchronizationContext
    {
        private readonly Dispatcher _dispatcher;
        public UISynchronizationContext(Dispatcher d) { _dispatcher = d; }
        public override void Post(SendOrPostCallback d, object state) { _dispatcher.BeginInvoke(() => d(state)); }
        public override void Send(SendOrPostCallback d, object state)
        {
            if (_dispatcher.CheckAccess()) { d(state); return; }
            var done = new ManualResetEventSlim();
            _dispatcher.BeginInvoke(() => { try { d(state); } finally { done.Set(); } });
            done.Wait();
        }
        public override SynchronizationContext CreateCopy() { return this; }
    }
}
