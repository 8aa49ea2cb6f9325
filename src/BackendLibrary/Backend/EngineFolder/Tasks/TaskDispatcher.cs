/*
 * Runs every engine task on one background thread owned by a lazily created singleton. Producers
 * add tasks under a lock on the main list: AddTask at the back, AddTaskImmediately at the front,
 * while babushka tasks sit in their own queue. Each add pulses the list so the waiting worker
 * wakes. A task's exception is unwrapped and mapped to one FailEventsHandler call, error replies
 * by their error type; a failure inside that handling is only logged, so the loop keeps running.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Utils.Messages;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    /// <summary>
    /// The engine's worker: one thread runs the queued tasks in order. Babushka tasks wait until
    /// the main queue is empty. A task's failure goes to the FailEventsHandler method its
    /// exception type names.
    /// </summary>
    public class TaskDispatcher
    {
        /// <summary>
        /// Guards only creating and destroying the singleton; queue access uses the _tasks lock
        /// instead.
        /// </summary>
        private static readonly object InstanceLock = new object();
        private static TaskDispatcher _instance;

        /// <summary>
        /// A linked list so tasks can be put at either end; it is also the monitor for both queues,
        /// shared by producers and the worker.
        /// </summary>
        private readonly LinkedList<Task> _tasks = new LinkedList<Task>();
        private readonly Queue<Task> _babushkaTasks = new Queue<Task>();

        private TaskDispatcher()
        {
            // Each new instance starts its own worker; as a background thread it does not keep the
            // process alive.
            new Thread(Run) { IsBackground = true, Name = "LpTaskDispatcher" }.Start();
        }

        public static TaskDispatcher Instance()
        {
            lock (InstanceLock)
            {
                return _instance ?? (_instance = new TaskDispatcher());
            }
        }

        /// <summary>
        /// Drops the queued tasks and ends the worker after its current task; the next Instance()
        /// starts a new one.
        /// </summary>
        public static void Destroy()
        {
            lock (InstanceLock)
            {
                if (_instance == null) return;
                lock (_instance._tasks)
                {
                    _instance._tasks.Clear();
                    _instance._babushkaTasks.Clear();
                }
                // Queued on the old instance before the field is cleared, so the old worker gets
                // it as its next task once its current one ends.
                _instance.AddTaskImmediately(new WorkerDestroyTask());
                _instance = null;
            }
        }

        public void AddTask(Task task)
        {
            lock (_tasks)
            {
                _tasks.AddLast(task);
                // One Pulse is enough because only one worker thread waits on this monitor.
                Monitor.Pulse(_tasks);
            }
        }

        public void AddTaskImmediately(Task task)
        {
            lock (_tasks)
            {
                _tasks.AddFirst(task);
                Monitor.Pulse(_tasks);
            }
        }

        public void AddBabushkaPriorityTask(Task task)
        {
            lock (_tasks)
            {
                _babushkaTasks.Enqueue(task);
                Monitor.Pulse(_tasks);
            }
        }

        private Task TakeNextTask()
        {
            lock (_tasks)
            {
                // Both queues are checked again after every wake before a task is taken.
                while (_tasks.Count == 0 && _babushkaTasks.Count == 0)
                {
                    Monitor.Wait(_tasks);
                }
                // Babushka tasks run only when the main list is empty; e.g. with two main tasks
                // and one babushka task queued, both main tasks run first, and a main task added
                // meanwhile still goes ahead.
                if (_tasks.Count == 0)
                {
                    return _babushkaTasks.Dequeue();
                }
                var task = _tasks.First.Value;
                _tasks.RemoveFirst();
                return task;
            }
        }

        private void Run()
        {
            while (true)
            {
                var task = TakeNextTask();
                try
                {
                    // Only WorkerDestroyTask's PlatformNotSupportedException ends the loop; every
                    // other exception goes to OnTaskFailed.
                    task.Execute();
                }
                catch (PlatformNotSupportedException) when (task is WorkerDestroyTask)
                {
                    // Thread.Abort is not supported on .NET, so the loop ends here instead.
                    return;
                }
                catch (Exception exception)
                {
                    // A throwing handler is caught and logged, so it cannot end the worker thread.
                    try
                    {
                        OnTaskFailed(task, exception);
                    }
                    catch (Exception handlerException)
                    {
                        LpLogger.LOG_E("Cant handle the failure of " + task, handlerException);
                    }
                }
            }
        }

        private static void OnTaskFailed(Task task, Exception exception)
        {
            // Only the first inner exception of an AggregateException is routed.
            if (exception is AggregateException)
            {
                exception = exception.InnerException;
            }
            LpLogger.LOG_W(task + " failed", exception);

            // An "error" reply is routed by its type, also when a task wrapped it in its own
            // failure.
            var unexpected = exception as LpUnexpectedResponseException ?? exception.InnerException as LpUnexpectedResponseException;
            if (unexpected != null && unexpected.Response is ErrorResponse)
            {
                OnErrorResponse(task, (ErrorResponse)unexpected.Response);
            }
            else if (exception is LpNecessaryTaskFailedException)
            {
                FailEventsHandler.OnNecessaryTaskFailed(task, task + " failed: " + exception);
            }
            else if (exception is LpNoResponseException)
            {
                FailEventsHandler.OnNoResponse();
            }
            else if (exception is LpCafeInternetException)
            {
                FailEventsHandler.OnCafeWiFiInternet(true);
            }
            else if (exception is LpErrorResponseStatusException)
            {
                FailEventsHandler.OnErrorResponseStatus();
            }
            else if (exception is LpEmptyClientIdException)
            {
                FailEventsHandler.OnEmptyClientIdDetected();
            }
            else if (!(exception is LpOptionalTaskFailedException) && task.IsNecessaryTask)
            {
                // Reached for an exception of no listed type from a necessary task; an optional
                // task's failure, and any unlisted exception from an optional task, end with the
                // log line above.
                FailEventsHandler.OnNecessaryTaskFailed(task, task + " failed: " + exception);
            }
        }

        private static void OnErrorResponse(Task task, ErrorResponse response)
        {
            // Error types not listed here are only logged.
            switch (response.ErrorType)
            {
                case ErrorType.NotRegistered:
                    FailEventsHandler.OnNotRegisteredCame();
                    break;
                case ErrorType.BadRequest:
                    FailEventsHandler.OnBadRequest(task);
                    break;
                case ErrorType.BadServer:
                    FailEventsHandler.OnBadServer(response.ServerRoot);
                    break;
                case ErrorType.InternalError:
                    FailEventsHandler.OnInternalErrorCame();
                    break;
                case ErrorType.ForceUpdate:
                    // This version is not served any more: the engine stops behind the update
                    // dialog.
                    Engine.Stop();
                    ApplicationMessage.CreateForceUpdateMessage(response.UpdateInfo);
                    break;
            }
        }
    }
}
