/*
 * Wraps a DataSessionManager and routes every operation through the delegate factory from
 * ResourceProvider. Each member builds an object array with this instance first, then its own
 * parameters. It passes that array, the code stream and a per-member key string to the factory,
 * and the members that return a value cast the returned object to their declared type. The
 * constructor runs Initialize with the session, so that step comes before any Attach, Resolve or
 * Dispose call. The nested SharedState class works the same way for its static setup and its
 * Handle method.
 */
using System;
using System.Windows;

public sealed class WindowAttachment : IDisposable
{
    private bool disposed;
    private DataSessionManager session;

    public WindowAttachment(DataSessionManager session)
    {
        this.Initialize(session);
    }

    public void Attach(Window wnd)
    {
        // Slot 0 carries the receiver and slot 1 the window, so the invoked code gets an
        // instance-style argument list.
        object[] args = new object[2];
        args[0] = this;
        args[1] = wnd;
        ResourceProvider.GetDelegateFactory().Invoke(ResourceProvider.GetCodeStream(), "da6IkeYh\"Q", args);
    }

    public ResolvedResult Resolve()
    {
        object[] args = new object[1];
        args[0] = this;
        // Throws InvalidCastException if the invoked code returns a non-null object of another
        // type.
        return (ResolvedResult)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetCodeStream(), "da6IkeY:Y'", args);
    }

    protected void Release()
    {
        object[] args = new object[1];
        args[0] = this;
        ResourceProvider.GetDelegateFactory().Invoke(ResourceProvider.GetCodeStream(), "da6IkeZIHP", args);
    }

    public void Dispose()
    {
        object[] args = new object[1];
        args[0] = this;
        ResourceProvider.GetDelegateFactory().Invoke(ResourceProvider.GetCodeStream(), "da6IkeZIGJ", args);
    }

    protected void SetEnabled(bool enabled)
    {
        object[] args = new object[2];
        args[0] = this;
        args[1] = enabled;
        ResourceProvider.GetDelegateFactory().Invoke(ResourceProvider.GetCodeStream(), "da6IkeZRN1", args);
    }

    private Views.InstallAuthenticatedLicenseWindow GetLicenseWindow()
    {
        object[] args = new object[1];
        args[0] = this;
        return (Views.InstallAuthenticatedLicenseWindow)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetCodeStream(), "da6IkeZ[TR", args);
    }

    private Views.AttachedView GetAttachedView()
    {
        object[] args = new object[1];
        args[0] = this;
        return (Views.AttachedView)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetCodeStream(), "da6IkeZ%0(", args);
    }

    private void Initialize(DataSessionManager session)
    {
        object[] args = new object[2];
        args[0] = this;
        args[1] = session;
        ResourceProvider.GetDelegateFactory().Invoke(ResourceProvider.GetCodeStream(), "da6IkeYUlp", args);
    }

    [Serializable]
    private sealed class SharedState
    {
        public static readonly WindowAttachment.SharedState Instance;
        public static Action<TrialSettings> Callback;

        static SharedState()
        {
            // Passes null rather than an argument array, since no instance exists during static
            // initialization.
            ResourceProvider.GetDelegateFactory().Invoke(ResourceProvider.GetCodeStream(), "da6IkeZ.6`", null);
        }

        internal void Handle(TrialSettings settings)
        {
            object[] args = new object[2];
            args[0] = this;
            args[1] = settings;
            ResourceProvider.GetDelegateFactory().Invoke(ResourceProvider.GetCodeStream(), "da6IkeZ7<\\", args);
        }
    }
}
