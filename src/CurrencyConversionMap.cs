using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

/// <summary>
///   Represents a working set of locally maintained conversion rates.
/// </summary>
public sealed class CurrencyConversionMap : BusinessModelMember
{
    /// <summary>
    ///   Construct an instance of <see cref="CurrencyConversionMap"/>.
    /// </summary>
    /// <param name="businessModelState">
    ///   The <see cref="IBusinessModelState"/> that provides access to the containing model structure.
    /// </param>
    /// <param name="currencyConversionMapObject">
    ///   A <see cref="PortfolioManager.DatabaseModel.CurrencyConversionMapObject"/> that defines the structure to build
    ///   the <see cref="CurrencyConversionMap"/>.
    /// </param>
    public CurrencyConversionMap(IBusinessModelState businessModelState, CurrencyConversionMapObject currencyConversionMapObject)
        : base(businessModelState)
    {
        m_CurrencyConversionMapObject = currencyConversionMapObject;
        // Every accessor reads the deferred fields set up here, so this call has to follow the
        // assignment of m_CurrencyConversionMapObject, whose getter the lambdas read.
        InitializeDeferredValues();
    }

    /// <summary>
    /// Recreates all deferred values and the formula query. A value read before the call is
    /// discarded, and the next read of the ticker or a currency queries the cache again.
    /// </summary>
    public void InitializeDeferredValues()
    {
        // The lambda reads the cache only on the first read of the ticker, so building a converter
        // does not create one and OnTransitionFromThread can tell whether it was ever read.
        m_CurrencyPairTicker = new DeferredValue<CurrencyPairTicker>(
            () => BusinessModelState.BusinessModelCache.GetCurrencyPairTicker(BusinessModelState, CurrencyConversionMapObject.CurrencyPairTickerObject));

        m_SourceCurrency = new DeferredValue<Currency>(
            () => BusinessModelState.BusinessModelCache.GetCurrency(CurrencyConversionMapObject.SourceCurrencyObject));

        m_TargetCurrency = new DeferredValue<Currency>(
            () => BusinessModelState.BusinessModelCache.GetCurrency(CurrencyConversionMapObject.TargetCurrencyObject));

        m_CurrencyConversionFormula = new FormulaQuery(BusinessModelState, CurrencyConversionMapObject.CurrencyConversionFormulaObject);
        // Prepares the formula with this map's data before any evaluation, so ComputeMoney relies
        // on this call having run.
        m_CurrencyConversionFormula.UpdateForCurrencyConversion(CurrencyConversionMapObject);
    }

    /// <summary>
    ///   Convert the specified value from the <see cref="SourceCurrency"/> to the <see cref="TargetCurrency"/>
    ///   using the stored conversion formula.
    /// </summary>
    /// <param name="value">
    ///   The <see cref="decimal"/> value, which represents a value in the <see cref="SourceCurrency"/> which
    ///   you intend to convert to the <see cref="TargetCurrency"/>.
    /// </param>
    /// <param name="tradeTargetCurrencyConversionRate">
    ///   The <see cref="decimal"/> conversion rate from the trade currency (where the value is coming from)
    ///   to the <see cref="TargetCurrency"/>.
    /// </param>
    /// <returns>
    ///   A complete <see cref="Money"/> structure, which represents an amount of money
    ///   in the <see cref="TargetCurrency"/>.  If somehow the value cannot be converted, the return structure
    ///   will be a 0.00 value.
    /// </returns>
    public Money ComputeMoney(decimal value, decimal tradeTargetCurrencyConversionRate)
    {
        // The keys are the variable names the stored formula looks up. Changing either lookup key
        // leaves that variable without a value when the formula is evaluated.
        Dictionary<string, object> valueDictionary = new Dictionary<string, object>(2)
        {
            { ResourceStrings.Lookup(-467425690), value },
            { ResourceStrings.Lookup(-467425675), tradeTargetCurrencyConversionRate },
        };

        Money formulaResult = EvaluateCurrencyRateConversionFormula(m_CurrencyConversionFormula, valueDictionary);
        return formulaResult;
    }

    /// <summary>
    /// A failed evaluation or one with no value yields zero in TargetCurrency instead of an
    /// exception, so callers cannot tell a failed conversion from a real zero.
    /// </summary>
    Money EvaluateCurrencyRateConversionFormula(FormulaQuery formula, Dictionary<string, object> valueDictionary)
    {
        Result<FormulaValue> evaluationResult = formula.Evaluate(valueDictionary);

        if (evaluationResult.ResultType == ResultType.Success)
        {
            if (evaluationResult.Value.HasValue())
            {
                decimal? resultValue;
                // When the formula sets the alternate value flag, its alternate value is the
                // result and FormulaResultValue is ignored.
                if (evaluationResult.Value.HasAlternateValueFlag())
                {
                    // The conversion gives a nullable decimal, so the Money built below may carry
                    // a null amount.
                    resultValue = DecimalConverter.ToNullableDecimal(evaluationResult.Value.AlternateValue());
                }
                else
                {
                    resultValue = evaluationResult.Value.FormulaResultValue();
                }

                return new Money(TargetCurrency, resultValue);
            }
        }

        return new Money(TargetCurrency, 0);
    }


    /// <summary>
    ///   The <see cref="PortfolioManager.DatabaseModel.CurrencyConversionMapObject"/> that contains the data that the
    ///   <see cref="CurrencyConversionMap"/> encapsulates.
    /// </summary>
    public CurrencyConversionMapObject CurrencyConversionMapObject
    {
        get
        {
            return m_CurrencyConversionMapObject;
        }
    }

    /// <summary>
    ///   The <see cref="PortfolioManager.BusinessModel.CurrencyPairTicker"/> that represents the set of up to date completed transactions between
    ///   <see cref="SourceCurrency"/> and <see cref="TargetCurrency"/>, which is used to compute the current conversion
    ///   rate from <see cref="SourceCurrency"/> to <see cref="TargetCurrency"/>.
    /// </summary>
    /// <seealso cref="SourceCurrency"/>
    /// <seealso cref="TargetCurrency"/>
    public CurrencyPairTicker CurrencyPairTicker
    {
        get
        {
            return m_CurrencyPairTicker.Value;
        }
    }

    /// <summary>
    ///   The <see cref="PortfolioManager.BusinessModel.Currency"/> used as the source or originating <see cref="PortfolioManager.BusinessModel.Currency"/>
    ///   for the conversion process.
    /// </summary>
    public Currency SourceCurrency
    {
        get
        {
            return m_SourceCurrency.Value;
        }
    }

    /// <summary>
    ///    The <see cref="PortfolioManager.BusinessModel.Currency"/> used as the target or destination <see cref="PortfolioManager.BusinessModel.Currency"/>
    ///    of the conversion process.
    /// </summary>
    public Currency TargetCurrency
    {
        get
        {
            return m_TargetCurrency.Value;
        }
    }

    readonly CurrencyConversionMapObject m_CurrencyConversionMapObject;
    DeferredValue<CurrencyPairTicker> m_CurrencyPairTicker;
    DeferredValue<Currency> m_SourceCurrency;
    DeferredValue<Currency> m_TargetCurrency;
    FormulaQuery m_CurrencyConversionFormula;

    /// <summary>
    ///   An override of Equals that returns true if the passed in object is a <see cref="CurrencyConversionMap"/>,
    ///   and the <see cref="CurrencyConversionMapObject"/> is the same database row as the passed <see cref="CurrencyConversionMap"/>.
    /// </summary>
    /// <param name="obj">
    ///   A <see cref="Object"/>.
    /// </param>
    /// <returns>
    ///   True if the object is equal to the current instance, false otherwise.
    /// </returns>
    public override bool Equals(object obj)
    {
        // Types must match exactly, and because the class is sealed this only rules out other
        // types. Two converters built from the same database row are equal even if they are
        // separate instances.
        if ((obj != null) && (GetType() == obj.GetType()))
        {
            CurrencyConversionMap newCurrencyConversionMap
                = (CurrencyConversionMap)obj;

            // Equality compares the type safe ID while GetHashCode below uses Oid. Both must name
            // the same row, or equal converters could hash differently.
            return CurrencyConversionMapObject.TypeSafeCurrencyConversionMapObjectID
                == newCurrencyConversionMap.CurrencyConversionMapObject.TypeSafeCurrencyConversionMapObjectID;
        }

        return false;
    }

    /// <summary>
    ///  The GetHashCode value that is overridden to be equal to the <see cref="CurrencyConversionMapObject"/>
    ///  hash code.
    /// </summary>
    public override int GetHashCode()
    {
        return CurrencyConversionMapObject.Oid.GetHashCode();
    }

    protected override void OnTransitionFromThread(System.Windows.Threading.Dispatcher originalDispatcher, System.Runtime.CompilerServices.ConditionalWeakTable<IDispatcherBinding, object> businessModelThreadUpdateSet)
    {
        base.OnTransitionFromThread(originalDispatcher, businessModelThreadUpdateSet);

        // Only a ticker that has already been read is bound. Reading the CurrencyPairTicker
        // property here would create one just to bind it.
        if (m_CurrencyPairTicker.IsValueCreated())
        {
            CurrencyPairTicker.BindDispatcher(originalDispatcher, businessModelThreadUpdateSet);
        }
    }
}
