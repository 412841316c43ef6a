/*
 * Bindable holder of a source currency, a target currency and a decimal rate. Setters go through
 * SetProperty, and IsConversionNeeded is worked out from the two currency codes on each read.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
  public class CurrencyConversionRate : SimpleBindableObject, ICurrencyConversionRate
  {
    #region Properties

    private CurrencyObject sourceCurrencyObject;
    public CurrencyObject SourceCurrencyObject
    {
      get => sourceCurrencyObject;
      set => SetProperty(ref sourceCurrencyObject, value, () => SourceCurrencyObject);
    }

    private decimal conversionRate;
    public decimal ConversionRate
    {
      get => conversionRate;
      set => SetProperty(ref conversionRate, value, () => ConversionRate);
    }

    private CurrencyObject targetCurrencyObject;
    public CurrencyObject TargetCurrencyObject
    {
      get => targetCurrencyObject;
      set => SetProperty(ref targetCurrencyObject, value, () => TargetCurrencyObject);
    }

    public bool IsConversionNeeded
    {
      // Only Code is compared, so two distinct objects that share a code need no conversion; if
      // either currency object is null, a NullReferenceException is thrown.
      get { return SourceCurrencyObject.Code != TargetCurrencyObject.Code; }
    }

    #endregion
  }
}
