/*
 * Holds what is needed to run one delayed piece of work: the dispatcher to run on, an owner, a
 * description, a function that produces a value and a callback that takes an object. It only
 * stores these and works out when the delay ends; nothing here runs or schedules the work.
 */
using System;
using System.Windows.Threading;

public sealed class DeferredDispatch
{
    private readonly ScheduleOwner _owner;
    private readonly string _description;
    private readonly DateTime _scheduledTime;
    private readonly int delayTimeSeconds;
    private readonly Func<object> _workFunction;
    private readonly Action<object> postExecution;
    private readonly Dispatcher _dispatcher;

    public DeferredDispatch(Dispatcher dispatcher, ScheduleOwner owner, string description,
        int delayTimeSeconds, Func<object> workFunction, Action<object> postExecution)
    {
        this._dispatcher = dispatcher;
        this._owner = owner;
        this._description = description;
        this._workFunction = workFunction;
        this.postExecution = postExecution;
        // Scheduled time comes from the local clock at construction, so the delay counts from when
        // this object is created; a negative delay puts the expiry before it.
        this._scheduledTime = DateTime.Now;
        this.delayTimeSeconds = delayTimeSeconds;
    }

    public ScheduleOwner GetOwner()
    {
        return this._owner;
    }

    public string Description => this._description;

    public DateTime ScheduledTime => this._scheduledTime;

    public int GetDelaySeconds()
    {
        return this.delayTimeSeconds;
    }

    public DateTime GetExpiryTime()
    {
        return this.ScheduledTime.AddSeconds(this.GetDelaySeconds());
    }

    public Func<object> GetValueFactory()
    {
        return this._workFunction;
    }

    public Action<object> GetCallback()
    {
        return this.postExecution;
    }

    public Dispatcher GetDispatcher()
    {
        return this._dispatcher;
    }
}
