// Stand-in for the phone's UI thread (System.Windows.Threading): one thread runs a queue of work,
// and a SynchronizationContext posts to it, so WebClient completions arrive on it as on the phone.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace System.Windows.Threading
{
    /// <summary>
    /// Unlike Silverlight, BeginInvoke returns no DispatcherOperation and, once Stop has completed
    /// the queue, drops the work silently. An exception in queued work goes to Failed, and the
    /// thread goes on with the next item.
    /// </summary>
    public class Dispatcher
    {
        internal static Dispatcher Current;
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        internal Action AfterEach;
        internal Action<Exception> Failed;

        public void BeginInvoke(Action a)
        {
            try { queue.Add(a); }
            catch (InvalidOperationException) { }
        }

        internal void Run()
        {
            SynchronizationContext.SetSynchronizationContext(new UIContext(this));
            foreach (Action work in queue.GetConsumingEnumerable())
            {
                Guard(work);
                Guard(AfterEach);
            }
        }

        internal void Stop() { queue.CompleteAdding(); }

        internal int Pending { get { return queue.Count; } }

        internal void Guard(Action work)
        {
            try { work(); }
            catch (Exception e) { Failed(e); }
        }

        sealed class UIContext : SynchronizationContext
        {
            readonly Dispatcher dispatcher;

            public UIContext(Dispatcher dispatcher) { this.dispatcher = dispatcher; }

            public override void Post(SendOrPostCallback d, object state) { dispatcher.BeginInvoke(() => d(state)); }

            public override SynchronizationContext CreateCopy() { return this; }
        }
    }

    /// <summary>
    /// Ticks on the UI thread every Interval until stopped.
    /// </summary>
    public class DispatcherTimer
    {
        readonly Dispatcher dispatcher = Dispatcher.Current;
        Timer timer;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            Timer started = null;
            started = timer = new Timer(_ => dispatcher.BeginInvoke(() =>
            {
                if (timer == started && Tick != null) Tick(this, EventArgs.Empty);
            }), null, Interval, Interval);
        }

        public void Stop()
        {
            if (timer != null) timer.Dispose();
            timer = null;
        }
    }
}
