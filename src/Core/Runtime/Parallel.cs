/*
 * Base for types that run work on a thread started for each call, optionally after a delay slept
 * on that new thread, and that share one lock object per instance.
 */
using System;
using System.Threading;

namespace DWLManager.Core.Runtime
{
    public abstract class Parallel
    {
        protected Parallel()
        {
            SyncRoot = new Object();
        }

        protected void AsParallel(ThreadStart ts)
        {
            AsParallel(ts, 0);
        }

        protected void AsParallel(ThreadStart ts, int delay)
        {
            Thread thread = new Thread(delay > 0 ? new ThreadStart(() => { Thread.Sleep(delay); ts(); }) : ts);
            thread.Start();
        }

        protected void Sleep(int delay)
        {
            Thread.Sleep(delay);
        }

        protected Object SyncRoot
        {
            get;
			private set;
        }
    }
}
