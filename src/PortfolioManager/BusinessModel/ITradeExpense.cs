/*
 * One trade expense as the business model exposes it. Each Is…Different flag pairs with a date,
 * account or currency value. The amount is offered in its own currency, the trade currency and the
 * account currency, and each conversion has its own rate.
 */
using PortfolioManager.DatabaseModel;
using System;

namespace PortfolioManager.BusinessModel
{
    public interface ITradeExpense : IBusinessModelMember, IDispatcherBinding
    {
        string Name { get; }

        TradeExpenseType TradeExpenseType { get; }

        bool IsTransactionDateTimeDifferent { get; }

        DateTime TransactionDateTime { get; }

        bool IsAccountDifferent { get; }

        Account Account { get; }

        bool IsCurrencyDifferent { get; }

        Currency Currency { get; }

        Money Amount { get; }

        Money AmountInTradeCurrency { get; }

        Money AmountInAccountCurrency { get; }

        ICurrencyConversion ToTradeCurrencyCurrencyConversionRate { get; }

        ICurrencyConversion ToAccountCurrencyCurrencyConversionRate { get; }
    }
}
