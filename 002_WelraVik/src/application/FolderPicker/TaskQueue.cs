using System;
using System.Threading;
using System.Threading.Tasks;

namespace WelraVik.application.FolderPicker
{
    /// <summary>
    /// "Task generator" executes synchronous code.
    /// Task queue priorities servicing pending requests before servicing new requests.
    /// </summary>
    public class TaskQueue
    {
        /// <summary>
        /// Its initial count caps how many generators can run at once. A count of 1 makes calls run
        /// one at a time.
        /// </summary>
        private readonly SemaphoreSlim _mSemaphore;

        /// <summary>
        /// Creates a <see cref="TaskQueue"/> instance taking a <see cref="SemaphoreSlim"/> /> to
        /// limit the number of concurrently executing tasks.
        /// </summary>
        /// <param name="maxConcurrentTasks">The max number of concurrently executing tasks</param>
        public TaskQueue(int maxConcurrentTasks) 
            => _mSemaphore = new SemaphoreSlim(maxConcurrentTasks);

        /// <summary>
        /// Enqueue a task with a result of type <typeparamref name="T"/> through a task generator
        /// and return the once the task is completed after it asynchronously
        /// acquires the semaphore, invokes the task generator and releases the semaphore
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="taskGenerator">"Task generator" executes synchronous code.</param>
        /// <returns> A value of <typeparamref name="T"/> that represents the result of the enqueued task.</returns>
        public async Task<T> Enqueue<T>(Func<Task<T>> taskGenerator)
        {
            // Waits without blocking a thread. Waiters are not guaranteed to be released in
            // arrival order.
            await _mSemaphore.WaitAsync();
            try
            {
                return await taskGenerator();
            }
            finally
            {
                // Released in finally, so a generator that throws or faults still frees its slot.
                _mSemaphore.Release();
            }
        }

        /// <summary>
        /// Enqueue a task through a task generator 
        /// and return the once the task is completed after it asynchronously
        /// acquires the semaphore, invokes the task generator and releases the semaphore
        /// </summary>        
        /// <param name="taskGenerator">"Task generator" executes synchronous code.</param> 
        public async Task Enqueue(Func<Task> taskGenerator)
        {
            // Same gating as the generic overload, for work that returns no result.
            await _mSemaphore.WaitAsync();
            try
            {
                await taskGenerator();
            }
            finally
            {
                _mSemaphore.Release();
            }
        }
    }
}
