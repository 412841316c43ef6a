/*
 * Runs a function and returns its Task, either on a new single-threaded-apartment thread or
 * through Task.Start on the current scheduler.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

public sealed class TaskRunner
{
    public static Task<T> RunOnStaThread<T>(Func<T> f)
    {
        var tcs = new TaskCompletionSource<T>();
        var thread = new Thread(() =>
        {
            try
            {
                // The result or exception completes the task, so awaiters see failures.
                tcs.SetResult(f());
            }
            catch (Exception e)
            {
                tcs.SetException(e);
            }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        return tcs.Task;
    }

    public static Task<T> StartTask<T>(Func<T> f)
    {
        Func<T> func = f;
        Task<T> task = new Task<T>(func);
        task.Start();
        return task;
    }
}
