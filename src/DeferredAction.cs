/*
 * Runs a given action on the WPF dispatcher once a delay has passed since the most recent request,
 * so a burst of requests results in one run. A thread-pool timer is created without a due time and
 * starts only when Defer arms it.
 */
using System;
using System.Threading;

namespace SnappyFiltering
{
    public class DeferredAction : IDisposable
    {
        public static DeferredAction Create(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            return new DeferredAction(action);
        }

        private DeferredAction(Action action)
        {
            timer = new Timer(e => System.Windows.Application.Current.Dispatcher.Invoke(action));
        }

        public void Defer(TimeSpan delay)
        {
            // Each call moves the single firing time to now plus the delay and sets no repeat, so
            // only the last of rapid calls takes effect.
            timer.Change(delay, Timeout.InfiniteTimeSpan);
        }

        public void Dispose()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }

        private Timer timer;
    }
}
