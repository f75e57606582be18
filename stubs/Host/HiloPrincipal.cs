// Stand-in for Android's main thread: the thread that runs the host's commands, whose SynchronizationContext
// it pumps, with MAUI's dispatcher on top of it.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace MelnoRen.Stubs.Host
{
    public class HiloPrincipal : SynchronizationContext, IDispatcher, IDispatcherProvider
    {
        readonly BlockingCollection<(SendOrPostCallback accion, object estado)> cola = new();
        int pendientes;

        public HiloPrincipal(Action<string> errores)
        {
            Hilo = Thread.CurrentThread;
            Errores = errores;
        }

        /// <summary>The thread that pumps now: the one that runs the host's commands.</summary>
        public Thread Hilo { get; private set; }

        Action<string> Errores { get; }

        /// <summary>
        /// Posted work runs only while Bombear pumps, that is during a host command, unlike
        /// Android's main looper, which runs all the time; Send from another thread therefore waits
        /// until the next pump.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) => cola.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Hilo)
            {
                d(state);
                return;
            }
            using var hecho = new ManualResetEventSlim();
            Post(s => { try { d(s); } finally { hecho.Set(); } }, state);
            hecho.Wait();
        }

        public override SynchronizationContext CreateCopy() => this;

        // async void methods count themselves here while they run.
        public override void OperationStarted() => Interlocked.Increment(ref pendientes);

        public override void OperationCompleted() => Interlocked.Decrement(ref pendientes);

        /// <summary>
        /// Runs what was posted until the app is quiet: no async void method running and nothing posted for a
        /// short while; or until the limit.
        /// </summary>
        public void Bombear(TimeSpan limite)
        {
            var anterior = Current;
            Hilo = Thread.CurrentThread;
            SetSynchronizationContext(this);
            var fin = DateTime.UtcNow + limite;
            try
            {
                while (DateTime.UtcNow < fin)
                {
                    if (cola.TryTake(out var item, Volatile.Read(ref pendientes) > 0 ? 20 : 150))
                    {
                        try
                        {
                            item.accion(item.estado);
                        }
                        catch (Exception ex)
                        {
                            Errores($"ERROR {ex.GetType().Name}: {ex.Message}");
                        }
                    }
                    else if (Volatile.Read(ref pendientes) <= 0)
                    {
                        return;
                    }
                }
            }
            finally
            {
                SetSynchronizationContext(anterior);
            }
        }

        public bool IsDispatchRequired => Thread.CurrentThread != Hilo;

        public bool Dispatch(Action action)
        {
            Post(_ => action(), null);
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            Task.Delay(delay).ContinueWith(_ => Dispatch(action));
            return true;
        }

        public IDispatcherTimer CreateTimer() => new Temporizador(this);

        public IDispatcher GetForCurrentThread() => this;

        class Temporizador : IDispatcherTimer
        {
            readonly HiloPrincipal hilo;
            Timer timer;

            public Temporizador(HiloPrincipal hilo) => this.hilo = hilo;

            public TimeSpan Interval { get; set; }

            public bool IsRepeating { get; set; } = true;

            public bool IsRunning => timer != null;

            public event EventHandler Tick;

            public void Start()
            {
                Stop();
                // Ticks, like DispatchDelayed, are posted to the queue, so they fire only while a
                // command is being pumped.
                timer = new Timer(_ => hilo.Dispatch(() =>
                {
                    if (!IsRepeating)
                    {
                        Stop();
                    }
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
}
