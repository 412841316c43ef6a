/*
 * Copies one trade expense's fields into each row dictionary it is given, keyed by the CSV alias
 * constants from BusinessModelConstants, so every row ends up with the same expense values.
 */
using PortfolioManager.BusinessModel;
using System.Collections.Generic;

public sealed class TradeExpenseExporter
{
    /// <summary>
    /// The same expense is written into every dictionary; the indexer overwrites any value already
    /// under an alias key, and an empty sequence leaves nothing changed.
    /// </summary>
    public static void WriteExpenseFields(ITradeExpense tradeExpense, IEnumerable<IDictionary<string, object>> tradeExpenseDataImporterDatabaseColumns)
    {
        foreach (var tradeExpenseDataImporterDatabaseColumn in tradeExpenseDataImporterDatabaseColumns)
        {
            tradeExpenseDataImporterDatabaseColumn[BusinessModelConstants.BUSINESS_MODEL_CSV_TRADE_EXPENSE_NAME_ALIAS] = tradeExpense.Name;
            tradeExpenseDataImporterDatabaseColumn[BusinessModelConstants.BUSINESS_MODEL_CSV_TRADE_EXPENSE_TYPE_ALIAS] = tradeExpense.TradeExpenseType;
            tradeExpenseDataImporterDatabaseColumn[BusinessModelConstants.BUSINESS_MODEL_CSV_TRADE_EXPENSE_IS_TRANSACTION_DATETIME_DIFFERENT_ALIAS] = tradeExpense.IsTransactionDateTimeDifferent;
            tradeExpenseDataImporterDatabaseColumn[BusinessModelConstants.BUSINESS_MODEL_CSV_TRADE_EXPENSE_TRANSACTION_DATETIME_ALIAS] = tradeExpense.TransactionDateTime;
            tradeExpenseDataImporterDatabaseColumn[BusinessModelConstants.BUSINESS_MODEL_CSV_TRADE_EXPENSE_IS_ACCOUNT_DIFFERENT_ALIAS] = tradeExpense.IsAccountDifferent;
            // The account is stored as its TypeSafeAccountObjectID, not as an object, so Account
            // and its AccountObject must both be non-null here.
            tradeExpenseDataImporterDatabaseColumn[BusinessModelConstants.BUSINESS_MODEL_CSV_TRADE_EXPENSE_ACCOUNT_ALIAS] = tradeExpense.Account.AccountObject.TypeSafeAccountObjectID;
            tradeExpenseDataImporterDatabaseColumn[BusinessModelConstants.BUSINESS_MODEL_CSV_TRADE_EXPENSE_IS_CURRENCY_DIFFERENT_ALIAS] = tradeExpense.IsCurrencyDifferent;
            // Currency is written as its Code and the amount as its ValueOrDefault, so rows hold
            // plain values.
            tradeExpenseDataImporterDatabaseColumn[BusinessModelConstants.BUSINESS_MODEL_CSV_TRADE_EXPENSE_CURRENCY_ALIAS] = tradeExpense.Currency.Code;
            tradeExpenseDataImporterDatabaseColumn[BusinessModelConstants.BUSINESS_MODEL_CSV_TRADE_EXPENSE_AMOUNT_ALIAS] = tradeExpense.Amount.ValueOrDefault;
        }
    }
}
