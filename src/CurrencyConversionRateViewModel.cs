/*
 * Wraps a stored conversion-rate record as a business-model member that exposes source currency,
 * target currency and rate through ICurrencyConversion. The two currencies are looked up in the
 * model cache on first read and then kept, while the rate is read from the record on every access.
 * Rate updates are refused, and equality compares record IDs.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;
using System;

public sealed class CurrencyConversionRateViewModel : BusinessModelMember, ICurrencyConversion, IBusinessModelMember, IDispatcherBinding
{
    private readonly CurrencyConversionRateObject _CurrencyConversionRateObject;
    private readonly DeferredValue<Currency> _SourceCurrency;
    private readonly DeferredValue<Currency> _TargetCurrency;

    public CurrencyConversionRateViewModel(IBusinessModelState state, CurrencyConversionRateObject dbObject) :
        base(state)
    {
        _CurrencyConversionRateObject = dbObject;
        // The cache lookup waits until SourceCurrency is first read, so it sees the cache as it is
        // at that moment rather than at construction.
        _SourceCurrency = new DeferredValue<Currency>(() => BusinessModelState.BusinessModelCache.GetCurrency(CurrencyConversionRateObject.SourceCurrencyObject));
        _TargetCurrency = new DeferredValue<Currency>(() => BusinessModelState.BusinessModelCache.GetCurrency(CurrencyConversionRateObject.TargetCurrencyObject));
    }

    public CurrencyConversionRateObject CurrencyConversionRateObject => _CurrencyConversionRateObject;

    public Currency SourceCurrency => _SourceCurrency.Value;

    public decimal ConversionRate => CurrencyConversionRateObject.ConversionRate;

    public Currency TargetCurrency => _TargetCurrency.Value;

    /// <summary>
    /// Uses Currency's != operator, so the result depends on how Currency defines it; with no
    /// overload it compares references.
    /// </summary>
    public bool IsConversionNeeded => TargetCurrency != SourceCurrency;

    Currency ICurrencyConversion.BaseCurrency => SourceCurrency;

    Currency ICurrencyConversion.QuoteCurrency => TargetCurrency;

    /// <summary>
    /// Always false, and UpdateConversionRate always throws, so callers must check this before
    /// asking for an update.
    /// </summary>
    public bool CanUpdateConversionRate => false;

    public void UpdateConversionRate(DateTime dateTime)
    {
        throw new Exception("Not Supported, just because.");
    }

    public override bool Equals(object obj)
    {
        // Null or any other runtime type gives false; otherwise two instances are equal when their
        // TypeSafe record IDs match.
        if (obj != null && GetType() == obj.GetType())
        {
            var other = (CurrencyConversionRateViewModel)obj;
            return CurrencyConversionRateObject.TypeSafeCurrencyConversionRateObjectID == other.CurrencyConversionRateObject.TypeSafeCurrencyConversionRateObjectID;
        }

        return false;
    }

    public override int GetHashCode()
    {
        return CurrencyConversionRateObject.Oid.GetHashCode();
    }
}
