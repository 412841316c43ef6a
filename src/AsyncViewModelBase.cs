using System;
using System.Windows;
using DevExpress.Xpf.Core;
using PortfolioManager.Core;
using PortfolioManager.Threading;
using PortfolioManager.Util.PropertyChangedLinker;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

/// <summary>
/// Runs loads on a background queue, one at a time, and reports progress through a single job
/// object's status messages and the log.
/// </summary>
public abstract class AsyncViewModelBase<T0> : TrackingScopeProvider, IJobFactory
{
    private readonly LogFileNameFormatter logger;
    private readonly PropertyChangedLinks propertyChangedLinks;
    private readonly DocumentPanelManager host;
    private readonly BarMenuView job;
    private readonly OneTimeLatch latch;
    private readonly BackgroundTaskQueue taskQueue;

    protected abstract Optional<T0> CreateLoadTask();

    protected AsyncViewModelBase(DocumentPanelManager host, BackgroundTaskQueue taskQueue)
    {
        logger = new LogFileNameFormatter();
        // Any name lookup through these links throws.
        propertyChangedLinks = new PropertyChangedLinks(name => { throw new NotSupportedException(); });
        latch = new OneTimeLatch(false);
        this.taskQueue = taskQueue;
        job = new BarMenuView();
        this.host = host;
    }

    protected LogFileNameFormatter GetLogger()
    {
        return logger;
    }

    protected PropertyChangedLinks GetPropertyChangedLinks()
    {
        return propertyChangedLinks;
    }

    protected DocumentPanelManager GetHost()
    {
        return host;
    }

    /// <summary>
    /// Always returns the same instance created in the constructor, not a new job.
    /// </summary>
    public BarMenuView CreateJob()
    {
        return job;
    }

    protected void LogError(string message, Exception exception)
    {
        CreateJob().AddStatusMessage(MessageType.Error, message);
        GetLogger().LogError(message, exception);
    }

    protected void LogMessage(MessageType type, string message)
    {
        CreateJob().AddStatusMessage(type, message);
        switch (type)
        {
            case MessageType.Error:
                GetLogger().LogError(message);
                return;
            case MessageType.Warning:
                GetLogger().LogWarning(message);
                return;
            case MessageType.Info:
                GetLogger().LogInfo(message);
                return;
            default:
                // Any type other than Error, Warning or Info throws after the status message has
                // already been added.
                throw new InvalidEnumException(type, "No log level for message type " + type);
        }
    }

    protected void PostToDispatcher(string title, string messageText)
    {
        GetHost().GetDispatcher().BeginInvoke(new Action(() =>
        {
            Window owner = GetHost().GetOwnerWindow();
            DXMessageBox.Show(owner, messageText, title, MessageBoxButton.OK, MessageBoxImage.Hand);
        }));
    }

    protected void RunTask(string name, Action callback)
    {
        RunTask(name, () => { }, () =>
        {
            callback();
            // The action form has nothing to return, so it completes with the shared empty option.
            return (Optional<T0>)OptionFactory.GetSharedInstance();
        }, result => { });
    }

    protected void RunTask(string name, Action beforeStart, Func<Optional<T0>> work, Action<Optional<T0>> onComplete)
    {
        // If a task is already running, the call is dropped silently without queueing. The latch
        // is released only in EndLoading.
        if (latch.TryAcquire())
        {
            BeginLoading();
            beforeStart();
            taskQueue.AddTask<Optional<T0>>(name, work, result =>
            {
                // onComplete runs before the latch is released, so a refresh it starts is ignored.
                onComplete(result);
                EndLoading();
            });
        }
    }

    private void BeginLoading()
    {
        GetLogger().LogInfo(ResourceStrings.Lookup(-467535698));
        BeginTracking();
        CreateJob().StatusMessages.Clear();
    }

    private void EndLoading()
    {
        GetLogger().LogInfo(ResourceStrings.Lookup(-467535770));
        EndTracking();
        latch.Release();
    }

    public void Refresh()
    {
        RunTask(ResourceStrings.Lookup(-467535816), OnLoadingStarted, LoadSafely, OnLoadingCompleted);
    }

    protected virtual void OnLoadingStarted()
    {
        CreateJob().ViewPanelStateType = Views.ViewState.Loading;
    }

    protected virtual void OnLoadingCompleted(Optional<T0> result)
    {
        CreateJob().ViewPanelStateType = Views.ViewState.View;
    }

    /// <summary>
    /// On failure, the error is logged and shown in a dialog posted to the dispatcher. The load
    /// then completes with the empty option instead of throwing.
    /// </summary>
    private Optional<T0> LoadSafely()
    {
        try
        {
            return CreateLoadTask();
        }
        catch (Exception exception)
        {
            LogError(ResourceStrings.Lookup(-467534977), exception);
            GetHost().GetDispatcher().BeginInvoke(new Action(() =>
            {
                string title = ResourceStrings.Lookup(-467534977);
                new ExceptionViewer(title, exception, GetHost().GetOwnerWindow()).ShowDialog();
            }), Array.Empty<object>());
            return (Optional<T0>)OptionFactory.GetSharedInstance();
        }
    }
}
