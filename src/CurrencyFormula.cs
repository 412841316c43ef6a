using System;
using PortfolioManager.Formula.Core;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Currency
/// </summary>
public sealed class CurrencyFormula : IFunction
{
  #region Implementation of IFunction

  /// <summary>
  /// Function name
  /// </summary>
  public static string Name {
    get { return ResourceStrings.Lookup(-467524002); }
  }

  /// <summary>
  /// Function description
  /// </summary>
  public static string Description
  {
    get { return ResourceStrings.Lookup(-467523994); }
  }

  /// <summary>
  /// Gets the function parameter names
  /// </summary>
  public static string[] ParameterNames
  {
    get
    {
      return new string[] { ResourceStrings.Lookup(-467524078) };
    }
  }

  /// <summary>
  /// Creates the evaluate delegate.
  /// </summary>
  /// <param name="businessModelState">objects business model state</param>
  /// <returns>Delegate</returns>
  public static Delegate CreateEvaluateDelegate(IBusinessModelState businessModelState)
  {
    // The delegate keeps a reference to businessModelState, so every call resolves against that
    // same state.
    return new Func<string, Currency>(currencySymbol =>
    {
      return Evaluate(businessModelState, currencySymbol);
    });
  }

  /// <summary>
  /// Function to use for evaluation
  /// </summary>
  /// <param name="businessModelState">objects business model state</param>
  /// <param name="currencySymbol">Currency symbol as a string</param>
  /// <returns>Currency</returns>
  public static Currency Evaluate(IBusinessModelState businessModelState, string currencySymbol)
  {
    // A null state or a null or empty symbol is rejected before any lookup.
    if (businessModelState == null)
      throw new ArgumentNullException(ResourceStrings.Lookup(-467524063), ResourceStrings.Lookup(-467524896));

    if (String.IsNullOrEmpty(currencySymbol))
      throw new ArgumentException(ResourceStrings.Lookup(-467524036), ResourceStrings.Lookup(-467523631));

    CurrencyObject currencyObject;
    // Searches the workspace unit of work by name; a symbol that is not found throws, and no
    // default currency is returned.
    if (CurrencyCatalog.TryFindByName(businessModelState.Session.GetSession().CreateUnitOfWork(), false, currencySymbol, out currencyObject))
    {
      // The Currency comes from the business model cache, not built from currencyObject.
      return businessModelState.BusinessModelCache.GetCurrency(currencyObject);
    }
    throw new Exception(ResourceStrings.Lookup(-467523604) + currencySymbol);
  }

  #endregion
}
