using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace WelraVik.Utils
{
    /// <summary>
    /// Runs its tasks on its own background STA threads (the shell's thumbnail and icon
    /// extractors are COM objects that want an STA), at most maxConcurrency at a time, in the
    /// order they were queued. The threads live as long as the process.
    /// </summary>
    public class DispatcherTaskScheduler : TaskScheduler
    {
        private readonly BlockingCollection<Task> _mTasks = new BlockingCollection<Task>();
        private readonly int _mMaxConcurrency;

        public DispatcherTaskScheduler() : this(1)
        {
        }

        public DispatcherTaskScheduler(int maxConcurrency)
        {
            if (maxConcurrency < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(maxConcurrency));
            }

            _mMaxConcurrency = maxConcurrency;
            for (int i = 0; i < maxConcurrency; i++)
            {
                var thread = new Thread(RunTasks)
                {
                    IsBackground = true,
                    Name = nameof(DispatcherTaskScheduler) + " " + i
                };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }
        }

        public override int MaximumConcurrencyLevel => _mMaxConcurrency;

        protected override void QueueTask(Task task)
        {
            _mTasks.Add(task);
        }

        /// <summary>
        /// Tasks run only on this scheduler's threads, never inline on the caller's.
        /// </summary>
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return false;
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            return _mTasks.ToArray();
        }

        private void RunTasks()
        {
            foreach (var task in _mTasks.GetConsumingEnumerable())
            {
                TryExecuteTask(task);
            }
        }
    }
}
