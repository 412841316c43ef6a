/*
 * One dated account transaction as the business model exposes it. The amount is given both as
 * entered and in the account currency, alongside a conversion rate, a category and a description.
 */
using PortfolioManager.DatabaseModel;
using System;

namespace PortfolioManager.BusinessModel
{
    public interface IAccountTransaction : IBusinessModelMember, IDispatcherBinding
    {
        Account Account { get; }

        DateTime TransactionDate { get; }

        ICurrencyConversion CurrencyConversionRate { get; }

        Money Amount { get; }

        Money AmountInAccountCurrency { get; }

        string Category { get; }

        string Description { get; }
    }
}
