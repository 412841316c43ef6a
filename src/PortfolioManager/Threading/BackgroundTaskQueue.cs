/*
 * Runs delegates on thread-pool tasks after an optional delay in seconds, and can send a
 * completion callback back to the dispatcher of the thread that queued the work. The AddTask
 * overloads build a DeferredDispatch and put it on a concurrent queue. On each timer tick,
 * OnTimerTick drains that queue: it starts due items through StartNewThread and holds the rest in
 * a bindable waiting list, one per owner, until they fall due. Start and Stop resume and pause the
 * timer, and Dispose stops it and then waits for the tasks running at that moment.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using log4net;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.Threading
{
    public class BackgroundTaskQueue : BindableObject, IDisposable
    {
        private bool disposed = false;
        private readonly Dispatcher uiThreadDispatcher;
        private readonly object syncRoot;
        /// <summary>
        /// Tasks started and not yet finished, guarded by syncRoot because StartNewThread adds to
        /// it and continuations on pool threads remove from it.
        /// </summary>
        private readonly ResultList<Task> runningTasks;
        /// <summary>
        /// Inbox for AddTask; a concurrent queue lets callers on any thread enqueue while the timer
        /// callback drains it.
        /// </summary>
        private readonly ConcurrentQueue<DeferredDispatch> queue;
        /// <summary>
        /// Owners of the items waiting in backgroundTasks, used to turn away a second waiting item
        /// for the same owner.
        /// </summary>
        private readonly HashSet<ScheduleOwner> taskIDs;
        /// <summary>
        /// Items dequeued but not yet due; this is the list exposed through
        /// BackgroundTaskItemsObservableCollection.
        /// </summary>
        private readonly ProxyList<DeferredDispatch> backgroundTasks;
        private readonly TimerScheduler timer;
        private string statusMessage;

        public BackgroundTaskQueue(Dispatcher uiThreadDispatcher)
        {
            this.uiThreadDispatcher = uiThreadDispatcher;
            this.syncRoot = new object();
            this.runningTasks = new ResultList<Task>();
            this.queue = new ConcurrentQueue<DeferredDispatch>();
            this.taskIDs = new HashSet<ScheduleOwner>();
            this.backgroundTasks = new ProxyList<DeferredDispatch>();
            // OnTimerTick is the only place where queued items are started.
            this.timer = new TimerScheduler(OnTimerTick, null, 1000L);
        }

        private void OnTimerTick(object state)
        {
            // Read once, so every item in this tick is judged against the same instant.
            DateTime now = DateTime.Now;

            while (queue.TryDequeue(out DeferredDispatch backgroundTask))
            {
                // Items already due, such as those added with a zero delay, start at once and skip
                // the owner check.
                if (now >= backgroundTask.GetExpiryTime())
                {
                    StartNewThread(backgroundTask);
                }
                else
                {
                    // If the owner already has an item waiting, Add returns false and this item is
                    // discarded and never run. For example, two items with the same ScheduleOwner
                    // and a 5-second delay leave only the first one waiting.
                    if (this.taskIDs.Add(backgroundTask.GetOwner()))
                    {
                        this.backgroundTasks.Add(backgroundTask);
                    }
                }
            }

            // Iterates over a copy because the loop removes from backgroundTasks; the owner is
            // released here so it can queue again.
            foreach (DeferredDispatch backgroundTask in this.backgroundTasks.ToList())
            {
                if (now >= backgroundTask.GetExpiryTime())
                {
                    this.backgroundTasks.Remove(backgroundTask);
                    this.taskIDs.Remove(backgroundTask.GetOwner());
                    StartNewThread(backgroundTask);
                }
            }
        }

        public ProxyList<DeferredDispatch> BackgroundTaskItemsObservableCollection
        {
            get
            {
                return this.backgroundTasks;
            }
        }

        public string StatusMessage
        {
            get
            {
                return this.statusMessage;
            }
            private set
            {
                SetProperty(ref this.statusMessage, value, () => GetPropertyName(() => StatusMessage), new { StatusMessage });
            }
        }

        public void Start()
        {
            this.timer.Resume();
        }

        public void Stop()
        {
            this.timer.Pause();
        }

        public void AddTask(string description, Action task)
        {
            CheckIfDisposed();

            // A fresh GUID owner is unique, so items from these overloads are never turned away by
            // the owner check.
            var backgroundTaskID = new ScheduleOwner(Guid.NewGuid().ToString());

            AddTask(backgroundTaskID, description, 0, task, null);
        }

        public void AddTask(string description, Action task, Action taskCompleted)
        {
            CheckIfDisposed();

            var backgroundTaskID = new ScheduleOwner(Guid.NewGuid().ToString());

            AddTask(backgroundTaskID, description, 0, task, taskCompleted);
        }

        public void AddTask(string description, int secondsDelay, Action task)
        {
            CheckIfDisposed();

            var backgroundTaskID = new ScheduleOwner(Guid.NewGuid().ToString());

            AddTask(backgroundTaskID, description, secondsDelay, task, null);
        }

        public void AddTask(string description, int secondsDelay, Action task, Action taskCompleted)
        {
            CheckIfDisposed();

            var backgroundTaskID = new ScheduleOwner(Guid.NewGuid().ToString());

            AddTask(backgroundTaskID, description, secondsDelay, task, taskCompleted);
        }

        public void AddTask(ScheduleOwner backgroundTaskID, string description, int secondsDelay, Action task)
        {
            CheckIfDisposed();

            AddTask(backgroundTaskID, description, secondsDelay, task, null);
        }

        public void AddTask(ScheduleOwner backgroundTaskID, string description, int secondsDelay, Action task, Action taskCompleted)
        {
            CheckIfDisposed();

            // Adapts the Action to the generic path by returning a dummy false and wrapping the
            // callback so it ignores that value; a null callback stays null, so no dispatcher call
            // is made.
            AddTask<bool>
            (
                backgroundTaskID,
                description,
                secondsDelay,
                () =>
                {
                    task();
                    return false;
                },
                taskCompleted != null ? (obj) => taskCompleted() : (Action<bool>)null
            );
        }

        public void AddTask<T>(string description, Func<T> task, Action<T> taskCompleted)
        {
            CheckIfDisposed();

            var backgroundTaskID = new ScheduleOwner(Guid.NewGuid().ToString());

            AddTask(backgroundTaskID, description, 0, task, taskCompleted);
        }

        public void AddTask<T>(string description, int secondsDelay, Func<T> task, Action<T> taskCompleted)
        {
            CheckIfDisposed();

            var backgroundTaskID = new ScheduleOwner(Guid.NewGuid().ToString());

            AddTask(backgroundTaskID, description, secondsDelay, task, taskCompleted);
        }

        public void AddTask<T>(ScheduleOwner backgroundTaskID, string description, int secondsDelay, Func<T> task, Action<T> taskCompleted)
        {
            CheckIfDisposed();

            // The callback is tied to the CurrentDispatcher of the thread calling AddTask, so it
            // runs there and not on the pool thread. The result is boxed to object and cast back
            // to T in the wrapper.
            var backgroundTaskItem = new DeferredDispatch
            (
                Dispatcher.CurrentDispatcher,
                backgroundTaskID,
                description,
                secondsDelay,
                () => task(),
                taskCompleted != null ? (obj) => taskCompleted((T)obj) : (Action<object>)null
            );

            this.queue.Enqueue(backgroundTaskItem);
        }

        private void StartNewThread(DeferredDispatch backgroundTaskItem)
        {
            var taskContext = new SourcedItem(this.backgroundTasks, backgroundTaskItem);

            var task = new Task(() =>
            {
                // The status shows the description and the count from the task context before the
                // work runs, and it is cleared after the callback.
                StatusMessage = CreateBackgroundTaskCountStatusMessage(backgroundTaskItem.Description, taskContext.Source().Count);
                object result = taskContext.Item().GetValueFactory()();
                if (backgroundTaskItem.GetCallback() != null)
                {
                    // Invoke is synchronous, so the task stays in runningTasks until the callback
                    // has finished on the dispatcher thread.
                    backgroundTaskItem.GetDispatcher().Invoke(backgroundTaskItem.GetCallback(), new object[] { result });
                }
                StatusMessage = "";
            });

            // Added before Start, so even a task that finishes at once is in the list when its
            // continuation removes it.
            lock (this.syncRoot)
            {
                this.runningTasks.Add(task);
            }

            // A default continuation runs whether the task completes or faults, so finished tasks
            // are removed either way.
            task.ContinueWith(t =>
            {
                lock (this.syncRoot)
                {
                    this.runningTasks.Remove(t);
                }
            });

            task.Start();
        }

        /// <summary>
        /// For example, "Load" with count 2 gives "Running: 'Load' (2 tasks pending)", count 1
        /// gives "(1 task pending)", and count 0 gives just "Running: 'Load'".
        /// </summary>
        private static string CreateBackgroundTaskCountStatusMessage(string description, int taskCount)
        {
            string statusMessage = string.Format("Running: '{0}'", description);

            if (taskCount > 0)
            {
                var taskPlural = taskCount > 1 ? "tasks" : "task";
                statusMessage += string.Format(" ({0} {1} pending)", taskCount, taskPlural);
            }

            return statusMessage;
        }

        /// <summary>
        /// Every AddTask overload calls this first, so adding work after Dispose throws
        /// ObjectDisposedException.
        /// </summary>
        protected virtual void CheckIfDisposed()
        {
            if (this.disposed)
                throw new ObjectDisposedException(GetType().FullName);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The timer is disposed first, so no tick starts new tasks during the wait. The running
        /// list is copied under the lock and waited on outside it, because the continuations need
        /// that lock to remove finished tasks.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.timer.Dispose();

                    Task[] tasks;
                    lock (this.syncRoot)
                    {
                        tasks = this.runningTasks.ToArray();
                    }

                    Task.WaitAll(tasks);

                    this.backgroundTasks.Dispose();
                }

                this.disposed = true;
            }
        }
    }
}
