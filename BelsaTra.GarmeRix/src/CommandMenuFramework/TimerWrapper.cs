/*
 * Keeps at most one pending action on a DispatcherTimer, so the action runs on the dispatcher's
 * thread; Schedule and Cancel both discard whatever was pending.
 */
using System;
using System.Windows.Threading;

namespace BelsaTra.GarmeRix.CommandMenuFramework
{
    /// <summary>
    /// Runs one scheduled action on the dispatcher after a delay; a later Schedule replaces a
    /// pending one.
    /// </summary>
    internal class TimerWrapper
    {
        private readonly int defaultDelayMs;
        private DispatcherTimer timer;
        private Action action;

        public TimerWrapper(int ms)
        {
            defaultDelayMs = ms;
        }

        public void Schedule(Action action) => Schedule(action, defaultDelayMs);

        public void Schedule(Action action, int delayMs)
        {
            Cancel();
            this.action = action;
            timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(delayMs) };
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        public void Cancel()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= Timer_Tick;
                timer = null;
            }
            action = null;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // The action is copied before Cancel clears it. This lets the timer fire only once,
            // and lets the action call Schedule again without that new schedule being wiped out.
            var scheduled = action;
            Cancel();
            scheduled?.Invoke();
        }
    }
}
