/*
 * Exposes a base and a quote currency with a decimal rate, flags for whether a conversion or a
 * rate update applies, and a rate update for a given date.
 */
using System;
using PortfolioManager.BusinessModel;

public interface ICurrencyConversion : IBusinessModelMember, IDispatcherBinding {
    Currency BaseCurrency { get; }
    decimal ConversionRate { get; }
    Currency QuoteCurrency { get; }
    bool IsConversionNeeded { get; }
    bool CanUpdateConversionRate { get; }
    void UpdateConversionRate(DateTime conversionDate);
}
