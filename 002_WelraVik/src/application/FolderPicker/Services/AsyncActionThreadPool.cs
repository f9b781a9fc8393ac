/*
 * Runs queued actions on a fixed set of background threads that share one path-grouped queue. The
 * queue itself serves as the lock, and Monitor Wait and PulseAll do the signalling. PushWork adds
 * an action under its parent path and wakes the workers, and each worker takes the next action
 * under the lock but runs it outside the lock. Dispose stops the workers, drops any pending
 * actions and waits for every thread to end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace WelraVik.application.FolderPicker.Services
{
    public class AsyncActionThreadPool : IDisposable
    {
        private CustomSortingQueue<Action> _mTasks;
        private bool _mIsStopRequested;
        private bool _mDisposed;
        private List<Thread> _mThreads;

        public AsyncActionThreadPool(int numThreads)
        {
            _mTasks = new CustomSortingQueue<Action>();
            // A negative count makes Enumerable.Range throw, and a count of zero creates no worker
            // threads.
            _mThreads = Enumerable.Range(0, numThreads).Select(o => new Thread(WorkerThreadFunction)).ToList();
            _mThreads.ForEach(o => o.Start());
        }

        private void WorkerThreadFunction()
        {
            while (!_mIsStopRequested)
            {
                Action action;
                lock (this._mTasks)
                {
                    while (this._mTasks.IsEmpty)
                    {
                        if (this._mIsStopRequested)
                            return;
                        // Wait releases the lock while blocked, so PushWork and Dispose can take
                        // it and pulse the waiting workers.
                        Monitor.Wait(this._mTasks);
                    }

                    action = _mTasks.Dequeue();
                }

                try
                {
                    action();
                }
                catch (Exception)
                {
                    // A failing action must not end the worker thread.
                }
            }
        }

        public void PushWork(Action work, string parentPath)
        {
            lock (_mTasks)
            {
                _mTasks.Enqueue(work, parentPath);
                Monitor.PulseAll(_mTasks);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_mDisposed) return;
            // The flag is set before the pulse, so woken workers return instead of waiting again.
            // An action that is already running finishes before Join returns.
            _mIsStopRequested = true;
            lock (_mTasks)
            {
                _mTasks.Clear();
                Monitor.PulseAll(_mTasks);
            }
            _mThreads.ForEach(o => o.Join());

            _mDisposed = true;
        }
    }
}
