// Stand-in for the phone's UI thread: a queue of work run on the thread that created it, with the
// SynchronizationContext that posts awaits back to it.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace StandInPhone;

public sealed class PhoneDispatcher : IDispatcher, IDispatcherProvider
{
    private readonly BlockingCollection<Action> queue = new();
    private readonly Thread uiThread = Thread.CurrentThread;

    public PhoneDispatcher()
    {
        SynchronizationContext.SetSynchronizationContext(new PhoneSynchronizationContext(this));
    }

    public bool IsDispatchRequired => Thread.CurrentThread != uiThread;

    public bool Dispatch(Action action)
    {
        queue.Add(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        _ = Task.Delay(delay).ContinueWith(_ => Dispatch(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => new PhoneTimer(this);

    public IDispatcher? GetForCurrentThread() => this;

    /// <summary>
    /// Runs the UI thread's work until nothing has come for <paramref name="idle"/>, the condition
    /// holds, or <paramref name="max"/> has passed.
    /// </summary>
    public void Run(TimeSpan idle, TimeSpan max, Func<bool>? until = null)
    {
        var end = DateTime.UtcNow + max;
        var idleEnd = DateTime.UtcNow + idle;
        while (until?.Invoke() != true && DateTime.UtcNow < end && DateTime.UtcNow < idleEnd)
        {
            if (queue.TryTake(out var work, 20))
            {
                work();
                idleEnd = DateTime.UtcNow + idle;
            }
        }
    }

    private sealed class PhoneSynchronizationContext(PhoneDispatcher dispatcher) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object? state) => dispatcher.Dispatch(() => d(state));

        public override SynchronizationContext CreateCopy() => this;
    }

    private sealed class PhoneTimer(PhoneDispatcher dispatcher) : IDispatcherTimer
    {
        private Timer? timer;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => timer is not null;
        public event EventHandler? Tick;

        public void Start()
        {
            timer ??= new Timer(_ => dispatcher.Dispatch(() =>
            {
                if (!IsRepeating)
                    Stop();
                Tick?.Invoke(this, EventArgs.Empty);
            }), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}
