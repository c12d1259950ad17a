using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DWLManager.Core.Runtime;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Startup.ExceptionHandling;

namespace DWLManager.DownloadManager.Network
{
    public abstract class DownloadTask : Parallel, IDownloadTask
    {
        /// <summary>
        /// Steps queued by BeginInvoke, run one after another on a thread of their own.
        /// </summary>
        private readonly Queue<MethodInvoker> steps = new Queue<MethodInvoker>();

        private bool running;

        /// <summary>
        /// process must not be null. State and Properties are taken once here from
        /// process.Properties.
        /// </summary>
        protected DownloadTask(IDownloadProcess process)
        {
            Process = process;
            State = process.Properties.State;
            this.Properties = process.Properties;
        }

        public IDownloadProcess Process { get; private set; }

        protected DownloadState State { get; private set; }

        protected DownloadProperties Properties { get; private set; }

        /// <summary>
        /// Queues a step and returns at once. Steps run in the order they were queued, each after
        /// the one before has ended; a step may queue further steps. When a step throws, the
        /// steps still queued are dropped and the exception goes to OnFailed.
        /// </summary>
        protected void BeginInvoke(MethodInvoker step)
        {
            lock (steps)
            {
                steps.Enqueue(step);
                if (running)
                    return;
                running = true;
            }

            AsParallel(RunSteps);
        }

        private void RunSteps()
        {
            OnStart();
            try
            {
                while (true)
                {
                    MethodInvoker step;
                    lock (steps)
                    {
                        if (steps.Count == 0)
                        {
                            running = false;
                            return;
                        }
                        step = steps.Dequeue();
                    }

                    step();
                }
            }
            catch (Exception ex)
            {
                lock (steps)
                {
                    steps.Clear();
                    running = false;
                }
                OnFailed(ex);
            }
            finally
            {
                OnStop();
            }
        }

        /// <summary>
        /// Called when queued steps begin to run.
        /// </summary>
        protected virtual void OnStart()
        {
        }

        /// <summary>
        /// Called when the queued steps have all run, or a step has failed.
        /// </summary>
        protected virtual void OnStop()
        {
        }

        /// <summary>
        /// Called with the exception of a failed step; it is logged unless a task handles it.
        /// </summary>
        protected virtual void OnFailed(Exception ex)
        {
            ExceptionManager.Log(ex, Properties.Url);
        }
    }
}
