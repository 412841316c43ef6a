/*
 * Static facade over a Simple Injector container: the static constructor registers this assembly's
 * types and then takes the container from CommonStorage.IoC, after which services are registered
 * as singletons and resolved.
 */
using System.Reflection;
using System.Security;
using PortfolioManager.Core;
using PortfolioManager.DataServices;
using PortfolioManager.Util.Storage;
using SimpleInjector;

#region Sealed, internal and private types

[SecuritySafeCritical]
internal sealed partial class ServiceContainer2
{
    #region Private

    private static readonly Container _container;

    #endregion

    #region Constructor, destructors, finalizers etc.

    static ServiceContainer2()
    {
        ServiceContainer2.RegisterTypes(Assembly.GetExecutingAssembly());

        ServiceContainer2._container = CommonStorage.IoC.GetContainer();
    }

    #endregion

    #region Public

    /// <summary>
    /// Registrations must happen before the first resolve, since Simple Injector locks the
    /// container once an instance has been requested.
    /// </summary>
    public static void RegisterService<TService, TImplementation>()
        where TService : class
        where TImplementation : class, TService
    {
        ServiceContainer2._container.RegisterSingleton<TService, TImplementation>();
    }

    #endregion

    #region Private

    private static TService Resolve<TService>()
        where TService : class
    {
        return ServiceContainer2._container.GetInstance<TService>();
    }

    #endregion

    #region

    /// <summary>
    /// Entry point that callers use to obtain a ScopedServiceLocator.
    /// </summary>
    [SecuritySafeCritical]
    public static ScopedServiceLocator ResolveEntryPoint() => ServiceContainer2.Resolve<ScopedServiceLocator>();

    #endregion
}

#endregion
