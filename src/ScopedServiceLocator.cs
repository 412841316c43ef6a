/*
 * Wraps a SimpleInjector Scope. The constructor, Resolve and Dispose each call a keyed function
 * fetched through ResourceProvider's delegate factory and pass this instance as the first
 * argument.
 */
using System;
using System.Security;
using SimpleInjector;

[SecuritySafeCritical]
internal sealed class ScopedServiceLocator : IDisposable
{
    private Scope scope;

    internal ScopedServiceLocator(Scope scope)
    {
        Initialize(scope);
    }

    [SecuritySafeCritical]
    public TService Resolve<TService>() where TService : class
    {
        // Resolve passes TService as the only type argument and casts the returned object to
        // TService.
        var arguments     = new object[] { this };
        var typeArguments = new Type[] { typeof(TService) };
        return (TService)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetStream(), "d*U7ieJ$Qp", arguments, typeArguments, null, null);
    }

    [SecuritySafeCritical]
    public void Dispose()
    {
        var arguments = new object[] { this };
        ResourceProvider.GetDelegateFactory().InvokeAction(ResourceProvider.GetStream(), "d*U7ieJ$P\"", arguments);
    }

    /// <summary>
    /// Initialization passes both this instance and the given scope to the keyed function.
    /// </summary>
    private void Initialize(Scope scope)
    {
        var arguments = new object[] { this, scope };
        ResourceProvider.GetDelegateFactory().InvokeAction(ResourceProvider.GetStream(), "d*U7ieIpII", arguments);
    }
}
