// Stand-in for the phone's UI thread: a single-threaded SynchronizationContext that the host pumps,
// and a MAUI dispatcher that posts to it.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace VELDEDEX.Stubs.AndroidHost;

public sealed class UiThread : SynchronizationContext, IDispatcher, IDispatcherProvider
{
    private readonly BlockingCollection<(SendOrPostCallback Callback, object? State)> _queue = new();
    private readonly int _threadId = Environment.CurrentManagedThreadId;
    private int _operations;

    /// <summary>
    /// Makes the calling thread the UI thread.
    /// </summary>
    public UiThread()
    {
        SetSynchronizationContext(this);
        DispatcherProvider.SetCurrent(this);
    }

    public bool IsDispatchRequired => Environment.CurrentManagedThreadId != _threadId;

    public override void Post(SendOrPostCallback d, object? state) => _queue.Add((d, state));

    public override void Send(SendOrPostCallback d, object? state)
    {
        if (!IsDispatchRequired)
        {
            d(state);
            return;
        }

        using var done = new ManualResetEventSlim();
        Post(s => { try { d(s); } finally { done.Set(); } }, state);
        done.Wait();
    }

    public override SynchronizationContext CreateCopy() => this;

    // Async void methods report here, so the host knows when a handler's work has ended.
    public override void OperationStarted() => Interlocked.Increment(ref _operations);

    public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

    public bool Dispatch(Action action)
    {
        Post(_ => action(), null);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        _ = Task.Delay(delay).ContinueWith(_ => Dispatch(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => throw new NotSupportedException();

    public IDispatcher? GetForCurrentThread() => IsDispatchRequired ? null : this;

    /// <summary>
    /// Runs the posted work until none is queued and no async void work is in flight.
    /// </summary>
    public void RunUntilIdle(TimeSpan timeout)
    {
        var deadline = DateTime.UtcNow + timeout;
        while (true)
        {
            while (_queue.TryTake(out var item)) item.Callback(item.State);
            if (Volatile.Read(ref _operations) == 0) return;
            var left = deadline - DateTime.UtcNow;
            if (left <= TimeSpan.Zero || !_queue.TryTake(out var next, left))
                throw new TimeoutException("The app did not become idle.");
            next.Callback(next.State);
        }
    }
}
