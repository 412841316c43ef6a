/*
 * Resettable runnable whose new, typed GetValue hides the object-returning one from IResettable.
 */
using PortfolioManager.Core;
using PortfolioManager.Util;

internal interface IValueProvider<T0> : IResettable, IRunnable {
    new T0 GetValue();
}
