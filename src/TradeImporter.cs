using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.ImportTransaction.Core;
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;
using PortfolioManager.Util;
using PortfolioManager.Util.DateTimeParse;
using Views;

/// <summary>
/// Has only static members and no state; each call works only on the dictionaries, row and trade
/// passed to it.
/// </summary>
public sealed class TradeImporter
{
    /// <summary>
    /// A row whose other fields fail to parse is still added to the result with those fields left
    /// unset, so callers must check errorsPerRow before trusting a trade. On cancellation the loop
    /// stops and the trades built so far are returned; no exception is thrown.
    /// </summary>
    public static IEnumerable<TradeBase> BuildTrades(AutoCreateDictionary<int, Errors> errorsPerRow,
        IEnumerable<ColumnToFieldMap> fieldMaps,
        DataTable dataTable,
        TradeDefaultsProvider transaction, CancellationToken token)
    {
        // Capacity is the total row count, as an upper bound, because skipped rows add nothing.
        var ret = new ResultList<TradeBase>(dataTable.Rows.Count);
        // Unmapped columns (FieldType.None) are dropped first so they cannot collide. Two maps
        // with the same real FieldType make ToDictionary throw, because each field must come from
        // exactly one column.
        var fieldMaps2 = fieldMaps.Where(x => x.FieldType != FieldType.None)
            .ToDictionary(x => x.FieldType);

        // When the first column is boolean, it acts as a per-row flag, and rows where it holds
        // true are skipped without any error being recorded.
        var hasValidation = CsvImportHelper.HasBooleanFirstColumn(dataTable);

        for (var i = 0; i < dataTable.Rows.Count; ++i)
        {
            // Cancellation is checked once per row, so at most one more row is processed after the
            // token is signalled.
            if (token.IsCancellationRequested)
            {
                break;
            }

            var row = dataTable.Rows[i];
            if (hasValidation && ((bool)row[0]))
            {
                continue;
            }

            // The transaction type is the only field whose failure drops the row, because without
            // it no trade class can be chosen.
            var transactionTypeRes = ParseTransactionType(fieldMaps2, row);
            TradeTransactionType transactionType;
            if (transactionTypeRes.ResultType == Views.ResultKind.Value)
            {
                transactionType = transactionTypeRes.Value;
            }
            else
            {
                AddError(errorsPerRow, fieldMaps2, i, FieldType.TransactionType, transactionTypeRes.Error);
                continue;
            }

            // The provider's instrument type is the default. A non-blank, valid cell overrides it;
            // a blank cell or an unmapped column keeps it.
            var instrumentType = transaction.GetInstrumentType();

            var instrumentTypeRes = ParseInstrumentType(fieldMaps2, row);
            if (instrumentTypeRes.ResultType == Views.ResultKind.Value && instrumentTypeRes.Value.HasValue())
            {
                instrumentType = instrumentTypeRes.Value.Value;
            }
            else if (instrumentTypeRes.ResultType == Views.ResultKind.Error)
            {
                // An unreadable instrument cell is recorded, but the row still goes on with the
                // default instrument type.
                AddError(errorsPerRow, fieldMaps2, i, FieldType.InstrumentType, instrumentTypeRes.Error);
            }

            // Plain share trades are always long and never read the position type column. Only
            // open (Buy) trades of margined kinds parse the margin fields; close trades skip them.
            if (instrumentType == InstrumentType.Share)
            {
                if (transactionType == TradeTransactionType.Buy)
                {
                    var openShareTrade = new OpenShareTrade { PositionType = PositionType.Long };
                    ParseTradeMarket(errorsPerRow, fieldMaps2, row, i, openShareTrade, transaction.GetMarket());
                    ParseCommon(errorsPerRow, fieldMaps2, row, i, openShareTrade, transaction.GetDateTimeFormat());
                    ret.Add(openShareTrade);
                }
                else if (transactionType == TradeTransactionType.Sell)
                {
                    var closeShare = new CloseShareTrade { PositionType = PositionType.Long };
                    ParseTradeMarket(errorsPerRow, fieldMaps2, row, i, closeShare, transaction.GetMarket());
                    ParseCommon(errorsPerRow, fieldMaps2, row, i, closeShare, transaction.GetDateTimeFormat());
                    ret.Add(closeShare);
                }
                else
                {
                    // InterpretTransactionType yields only Buy or Sell, so this throw guards
                    // against any other enum value and aborts the whole import rather than one
                    // row.
                    throw new InvalidEnumException(transactionType, nameof(transactionType));
                }
            }
            else if (instrumentType == InstrumentType.ShareMargin)
            {
                if (transactionType == TradeTransactionType.Buy)
                {
                    var openShareTrade = new OpenShareMarginTrade();
                    ParsePositionType(errorsPerRow, fieldMaps2, row, i, openShareTrade, transaction.GetPositionType());
                    ParseTradeMarket(errorsPerRow, fieldMaps2, row, i, openShareTrade, transaction.GetMarket());
                    ParseCommon(errorsPerRow, fieldMaps2, row, i, openShareTrade, transaction.GetDateTimeFormat());
                    // Open margined-share trades need IsFixedMargin and
                    // LeverageOrMarginPerContract; the matching close branch below does not parse
                    // them.
                    ParseMarginTradeBase(errorsPerRow, fieldMaps2, row, i, openShareTrade);
                    ret.Add(openShareTrade);
                }
                else if (transactionType == TradeTransactionType.Sell)
                {
                    var closeShare = new CloseShareMarginTrade();
                    ParsePositionType(errorsPerRow, fieldMaps2, row, i, closeShare, transaction.GetPositionType());
                    ParseTradeMarket(errorsPerRow, fieldMaps2, row, i, closeShare, transaction.GetMarket());
                    ParseCommon(errorsPerRow, fieldMaps2, row, i, closeShare, transaction.GetDateTimeFormat());
                    ret.Add(closeShare);
                }
                else
                {
                    throw new InvalidEnumException(transactionType, nameof(transactionType));
                }
            }
            else if (instrumentType == InstrumentType.Futures)
            {
                if (transactionType == TradeTransactionType.Buy)
                {
                    var openFutures = new OpenFuturesTrade();
                    ParsePositionType(errorsPerRow, fieldMaps2, row, i, openFutures, transaction.GetPositionType());
                    ParseTradeMarket(errorsPerRow, fieldMaps2, row, i, openFutures, transaction.GetMarket());
                    ParseCommon(errorsPerRow, fieldMaps2, row, i, openFutures, transaction.GetDateTimeFormat());
                    ParseMarginTradeBase(errorsPerRow, fieldMaps2, row, i, openFutures);
                    // Futures opens add tick size and tick value on top of the margin fields, so a
                    // futures open can record up to nine errors per row.
                    ParseFutures(errorsPerRow, fieldMaps2, row, i, openFutures);
                    ret.Add(openFutures);
                }
                else if (transactionType == TradeTransactionType.Sell)
                {
                    var closeFutures = new CloseFuturesTrade();
                    ParsePositionType(errorsPerRow, fieldMaps2, row, i, closeFutures, transaction.GetPositionType());
                    ParseTradeMarket(errorsPerRow, fieldMaps2, row, i, closeFutures, transaction.GetMarket());
                    ParseCommon(errorsPerRow, fieldMaps2, row, i, closeFutures, transaction.GetDateTimeFormat());
                    ret.Add(closeFutures);
                }
                else
                {
                    throw new InvalidEnumException(transactionType, nameof(transactionType));
                }
            }
            else if (instrumentType == InstrumentType.Forex)
            {
                if (transactionType == TradeTransactionType.Buy)
                {
                    var openForex = new OpenForexTrade();
                    ParsePositionType(errorsPerRow, fieldMaps2, row, i, openForex, transaction.GetPositionType());
                    // Forex trades take their default market name from GetForex rather than
                    // GetMarket.
                    ParseTradeMarket(errorsPerRow, fieldMaps2, row, i, openForex, transaction.GetForex());
                    ParseCommon(errorsPerRow, fieldMaps2, row, i, openForex, transaction.GetDateTimeFormat());
                    ParseMarginTradeBase(errorsPerRow, fieldMaps2, row, i, openForex);
                    // Lot size is read only for forex opens.
                    ParseForex(errorsPerRow, fieldMaps2, row, i, openForex);
                    ret.Add(openForex);
                }
                else if (transactionType == TradeTransactionType.Sell)
                {
                    var closeForex = new CloseForexTrade();
                    ParsePositionType(errorsPerRow, fieldMaps2, row, i, closeForex, transaction.GetPositionType());
                    ParseTradeMarket(errorsPerRow, fieldMaps2, row, i, closeForex, transaction.GetForex());
                    ParseCommon(errorsPerRow, fieldMaps2, row, i, closeForex, transaction.GetDateTimeFormat());
                    ret.Add(closeForex);
                }
                else
                {
                    throw new InvalidEnumException(transactionType, nameof(transactionType));
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Fills MarketName from the optional Market column, using dataSource when the column is
    /// unmapped or the cell is blank. For example, a blank cell with dataSource "ASX" gives
    /// MarketName "ASX". When the cell errors, MarketName is left as it was and an error is
    /// recorded.
    /// </summary>
    private static void ParseTradeMarket(AutoCreateDictionary<int, Errors> errorsPerRow, IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps, DataRow row, int rowIndex, TradeBase trade, string dataSource)
    {
        var mktRes = ParseOptionalString(fieldMaps, row, FieldType.Market);
        if (mktRes.ResultType == Views.ResultKind.Value)
        {
            if (mktRes.Value.HasValue())
            {
                trade.MarketName = mktRes.Value.Value;
            }
            else
            {
                trade.MarketName = dataSource;
            }
        }
        else if (mktRes.ResultType == Views.ResultKind.Error)
        {
            AddError(errorsPerRow, fieldMaps, rowIndex, FieldType.Market, mktRes.Error);
        }
    }

    /// <summary>
    /// Each field is parsed on its own, so one bad field does not stop the rest, and a single row
    /// can collect several errors. Symbol, date/time, price and quantity are required; conversion
    /// rate, the three expense kinds and the note are optional and are skipped when blank.
    /// </summary>
    private static void ParseCommon(AutoCreateDictionary<int, Errors> errorsPerRow, IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps, DataRow row, int rowIndex, TradeBase trade, DateTimeFormat dt)
    {
        var symbolRes = ParseRequiredString(fieldMaps, row, FieldType.Symbol);
        if (symbolRes.ResultType == Views.ResultKind.Value)
        {
            trade.TickerSymbol = symbolRes.Value;
        }
        else
        {
            AddError(errorsPerRow, fieldMaps, rowIndex, FieldType.Symbol, symbolRes.Error);
        }

        // The date parser gets dt as its default format, but a non-blank ParameterValue on the
        // date column overrides it.
        var dateTimeRes = ParseDateTime(fieldMaps, row, FieldType.TransactionDateTime, dt);
        if (dateTimeRes.ResultType == Views.ResultKind.Value)
        {
            trade.TransactionDateTime = dateTimeRes.Value;
        }
        else
        {
            AddError(errorsPerRow, fieldMaps, rowIndex, FieldType.TransactionDateTime, dateTimeRes.Error);
        }

        var priceRes = ParseRequiredDecimal(fieldMaps, row, FieldType.Price);
        if (priceRes.ResultType == Views.ResultKind.Value)
        {
            trade.Price = priceRes.Value;
        }
        else
        {
            AddError(errorsPerRow, fieldMaps, rowIndex, FieldType.Price, priceRes.Error);
        }

        var quantityRes = ParseRequiredDecimal(fieldMaps, row, FieldType.Quantity);
        if (quantityRes.ResultType == Views.ResultKind.Value)
        {
            trade.Quantity = quantityRes.Value;
        }
        else
        {
            AddError(errorsPerRow, fieldMaps, rowIndex, FieldType.Quantity, quantityRes.Error);
        }

        // A blank or absent conversion rate leaves CurrencyConversionRate at whatever value the
        // new trade object already holds.
        var tccrRes = ParseOptionalDecimal(fieldMaps, row, FieldType.TradeCurrencyConversionRate);
        if (tccrRes.ResultType == Views.ResultKind.Value && tccrRes.Value.HasValue())
        {
            trade.CurrencyConversionRate = tccrRes.Value.Value;
        }
        else if (tccrRes.ResultType == Views.ResultKind.Error)
        {
            AddError(errorsPerRow, fieldMaps, rowIndex, FieldType.TradeCurrencyConversionRate, tccrRes.Error);
        }

        // Each expense column present becomes its own TradeExpense tagged with its kind, appended
        // to the trade's list. A row with brokerage 9.5 and other 2 therefore adds two entries.
        var brokerageRes = ParseOptionalDecimal(fieldMaps, row, FieldType.BrokerageExpenses);
        if (brokerageRes.ResultType == Views.ResultKind.Value && brokerageRes.Value.HasValue())
        {
            var tradeExpense = new TradeExpense();
            tradeExpense.TradeExpenseType = TradeExpenseType.Brokerage;
            tradeExpense.Amount = brokerageRes.Value.Value;
            trade.TradeExpenses.Add(tradeExpense);
        }
        else if (brokerageRes.ResultType == Views.ResultKind.Error)
        {
            AddError(errorsPerRow, fieldMaps, rowIndex, FieldType.BrokerageExpenses, brokerageRes.Error);
        }

        var marginRes = ParseOptionalDecimal(fieldMaps, row, FieldType.MarginExpenses);
        if (marginRes.ResultType == Views.ResultKind.Value && marginRes.Value.HasValue())
        {
            var tradeExpense = new TradeExpense();
            tradeExpense.TradeExpenseType = TradeExpenseType.Margin;
            tradeExpense.Amount = marginRes.Value.Value;
            trade.TradeExpenses.Add(tradeExpense);
        }
        else if (marginRes.ResultType == Views.ResultKind.Error)
        {
            AddError(errorsPerRow, fieldMaps, rowIndex, FieldType.MarginExpenses, marginRes.Error);
        }

        var otherRes = ParseOptionalDecimal(fieldMaps, row, FieldType.OtherExpenses);
        if (otherRes.ResultType == Views.ResultKind.Value && otherRes.Value.HasValue())
        {
            var tradeExpense = new TradeExpense();
            tradeExpense.TradeExpenseType = TradeExpenseType.Other;
            tradeExpense.Amount = otherRes.Value.Value;
            trade.TradeExpenses.Add(tradeExpense);
        }
        else if (otherRes.ResultType == Views.ResultKind.Error)
        {
            AddError(errorsPerRow, fieldMaps, rowIndex, FieldType.OtherExpenses, otherRes.Error);
        }

        // A non-blank note is wrapped in a single TradingNote and appended to the trade.
        var noteRes = ParseOptionalString(fieldMaps, row, FieldType.Note);
        if (noteRes.ResultType == Views.ResultKind.Value && noteRes.Value.HasValue())
        {
            var tradingNote = new TradingNote();
            tradingNote.Text = noteRes.Value.Value;
            trade.TradingNotes.Add(tradingNote);
        }
        else if (noteRes.ResultType == Views.ResultKind.Error)
        {
            AddError(errorsPerRow, fieldMaps, rowIndex, FieldType.Note, noteRes.Error);
        }
    }

    /// <summary>
    /// The cell value, read via InterpretPositionType (LONG/BUY or SHORT/SELL), overrides the
    /// provider default positionType. When the cell is unreadable, PositionType is left untouched
    /// and an error is recorded.
    /// </summary>
    private static void ParsePositionType(AutoCreateDictionary<int, Errors> errorsPerRow, IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps, DataRow row, int rowIndex, TradeBase trade, PositionType positionType)
    {
        var positionTypeRes = ParseOptionalPositionType(fieldMaps, row);
        if (positionTypeRes.ResultType == Views.ResultKind.Value)
        {
            if (positionTypeRes.Value.HasValue())
            {
                trade.PositionType = positionTypeRes.Value.Value;
            }
            else
            {
                trade.PositionType = positionType;
            }
        }
        else if (positionTypeRes.ResultType == Views.ResultKind.Error)
        {
            AddError(errorsPerRow, fieldMaps, rowIndex, FieldType.PositionType, positionTypeRes.Error);
        }
    }

    /// <summary>
    /// Both margin fields are required. IsFixedMargin goes through bool.TryParse, and
    /// LeverageOrMarginPerContract is an invariant-culture decimal.
    /// </summary>
    private static void ParseMarginTradeBase(
        AutoCreateDictionary<int, Errors> errorsPerRow,
        IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps,
        DataRow row,
        int rowIndex,
        OpenMarginTradeBase trade)
    {
        var isFixedMarginRes = ParseRequiredBool(fieldMaps, row, FieldType.IsFixedMargin);
        if (isFixedMarginRes.ResultType == Views.ResultKind.Value)
        {
            trade.IsFixedMargin = isFixedMarginRes.Value;
        }
        else
        {
            AddError(errorsPerRow, fieldMaps, rowIndex, FieldType.IsFixedMargin, isFixedMarginRes.Error);
        }

        var leverageOrMarginPerContractRes = ParseRequiredDecimal(fieldMaps, row, FieldType.LeverageOrMarginPerContract);
        if (leverageOrMarginPerContractRes.ResultType == Views.ResultKind.Value)
        {
            trade.LeverageOrMarginPerContract = leverageOrMarginPerContractRes.Value;
        }
        else
        {
            AddError(errorsPerRow, fieldMaps, rowIndex, FieldType.LeverageOrMarginPerContract, leverageOrMarginPerContractRes.Error);
        }
    }

    /// <summary>
    /// Tick size and tick value are both required. The same result variable is reused for the
    /// second field, since both are decimals.
    /// </summary>
    private static void ParseFutures(
        AutoCreateDictionary<int, Errors> errorsPerRow,
        IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps,
        DataRow row,
        int rowIndex,
        OpenFuturesTrade trade)
    {
        var tickRes = ParseRequiredDecimal(fieldMaps, row, FieldType.TickSize);
        if (tickRes.ResultType == Views.ResultKind.Value)
        {
            trade.TickSize = tickRes.Value;
        }
        else
        {
            AddError(errorsPerRow, fieldMaps, rowIndex, FieldType.TickSize, tickRes.Error);
        }

        tickRes = ParseRequiredDecimal(fieldMaps, row, FieldType.TickValue);
        if (tickRes.ResultType == Views.ResultKind.Value)
        {
            trade.TickValue = tickRes.Value;
        }
        else
        {
            AddError(errorsPerRow, fieldMaps, rowIndex, FieldType.TickValue, tickRes.Error);
        }
    }

    /// <summary>
    /// Lot size is required; a blank cell or an unmapped column is reported as an error.
    /// </summary>
    private static void ParseForex(
        AutoCreateDictionary<int, Errors> errorsPerRow,
        IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps,
        DataRow row,
        int rowIndex,
        OpenForexTrade trade)
    {
        var res = ParseRequiredDecimal(fieldMaps, row, FieldType.LotSize);
        if (res.ResultType == Views.ResultKind.Value)
        {
            trade.LotSize = res.Value;
        }
        else
        {
            AddError(errorsPerRow, fieldMaps, rowIndex, FieldType.LotSize, res.Error);
        }
    }


    /// <summary>
    /// The error key includes the source column when the field is mapped. For example, Price mapped
    /// to column "Px" gives "Px.&lt;Price display name&gt;". An unmapped field gives just its
    /// display name. GetOrCreate makes the row's Errors entry on first use, so rows without errors
    /// get no entry.
    /// </summary>
    private static void AddError(AutoCreateDictionary<int, Errors> errorsPerRow, IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps,
        int rowIndex, FieldType fieldType, ErrorResult e)
    {
        var errors = errorsPerRow.GetOrCreate(rowIndex);
        if (fieldMaps.TryGetValue(fieldType, out var map))
        {
            //Column detected.
            var desc = $"{map.ColumnName}.{EnumDisplayCache.GetDisplay(fieldType).Display}";
            errors.AddError(desc, e);
        }
        else
        {
            //Add a general error for column not detected.
            var desc = $"{EnumDisplayCache.GetDisplay(fieldType).Display}";
            errors.AddError(desc, e);
        }
    }

    /// <summary>
    /// Optional: an unmapped column or a blank cell gives an empty Optional, so ParsePositionType
    /// falls back to its default.
    /// </summary>
    private static Result<Optional<PositionType>> ParseOptionalPositionType(
        IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps, DataRow row)
    {
        return ParseOptionalValueFromFieldMap<PositionType>(fieldMaps, row, FieldType.PositionType, string.Empty, InterpretPositionType);
    }

    /// <summary>
    /// Optional, like the position type, so BuildTrades keeps the provider's instrument type when
    /// the cell is blank.
    /// </summary>
    private static Result<Optional<InstrumentType>> ParseInstrumentType(
        IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps, DataRow row)
    {
        return ParseOptionalValueFromFieldMap<InstrumentType>(fieldMaps, row, FieldType.InstrumentType, string.Empty, InterpretInstrumentType);
    }


    /// <summary>
    /// Required: a missing column or a blank cell is an error, and BuildTrades then skips the row.
    /// </summary>
    private static Result<TradeTransactionType> ParseTransactionType(
        IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps, DataRow row)
    {
        return ParseValueFromFieldMap<TradeTransactionType>(fieldMaps, row, FieldType.TransactionType, string.Empty, InterpretTransactionType);
    }

    private static Result<string> ParseRequiredString(
        IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps, DataRow row, FieldType fieldType)
    {
        return ParseValueFromFieldMap<string>(fieldMaps, row, fieldType, string.Empty, InterpretString);
    }

    private static Result<Optional<string>> ParseOptionalString(
        IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps, DataRow row, FieldType fieldType)
    {
        return ParseOptionalValueFromFieldMap<string>(fieldMaps, row, fieldType, string.Empty, InterpretString);
    }

    private static Result<decimal> ParseRequiredDecimal(
        IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps, DataRow row, FieldType fieldType)
    {
        return ParseValueFromFieldMap<decimal>(fieldMaps, row, fieldType, string.Empty, InterpretDecimal);
    }

    private static Result<Optional<decimal>> ParseOptionalDecimal(
        IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps, DataRow row, FieldType fieldType)
    {
        return ParseOptionalValueFromFieldMap<decimal>(fieldMaps, row, fieldType, string.Empty, InterpretDecimal);
    }

    private static Result<bool> ParseRequiredBool(
        IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps, DataRow row, FieldType fieldType)
    {
        return ParseValueFromFieldMap<bool>(fieldMaps, row, fieldType, string.Empty, InterpretBool);
    }

    private static Result<DateTime> ParseDateTime(
        IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps, DataRow row, FieldType fieldType,
        DateTimeFormat dateTimeFormat)
    {
        // The enum is turned into the "UK" or "USA" text parameter that InterpretDateTime expects.
        // That text is used only when the column has no ParameterValue of its own.
        return ParseValueFromFieldMap<DateTime>(fieldMaps, row, fieldType, dateTimeFormat == DateTimeFormat.UK_DATE ? "UK" : "USA", InterpretDateTime);
    }

    //Helper functions. Static to avoid closures.
    private static Result<T> ParseValueFromFieldMap<T>(
        IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps, DataRow row, FieldType fieldType, string paramDefaultValue, Func<string, string, Optional<T>> value)
    {
        // Required fields fail in three ways: the column is not mapped, the cell is blank or
        // whitespace-only, or the converter returns no value. DBNull cells give an empty string
        // from ToString and so count as blank.
        if (fieldMaps.TryGetValue(fieldType, out var col))
        {
            var v = row[col.ColumnName].ToString();
            if (string.IsNullOrWhiteSpace(v))
            {
                return new ErrorResult(string.Format("The value of {0} cannot be empty.", EnumDisplayCache.GetDisplay(fieldType).Display));
            }
            else
            {
                // A column's own non-blank ParameterValue takes precedence over the caller's
                // default. For dates, a column set to "UK" wins over a USA provider default.
                var param = !string.IsNullOrWhiteSpace(col.ParameterValue) ? col.ParameterValue : paramDefaultValue;
                var parsed = value(v, param);
                if (parsed.HasValue())
                {
                    return ValueResult.Wrap(parsed.Value);
                }
                // The message puts the display name in slot {0} and the raw cell text in slot {1},
                // so the text shown to the user is the text that failed.
                return new ErrorResult(string.Format("The value '{1}' of {0} cannot be interpreted.", EnumDisplayCache.GetDisplay(fieldType).Display, v));
            }
        }
        else
        {
            return new ErrorResult(string.Format("The column for {0} was not found.", EnumDisplayCache.GetDisplay(fieldType).Display));
        }
    }

    /// <summary>
    /// Unlike the required helper, an unmapped column and a blank cell both give an empty Optional
    /// rather than an error. Only non-blank text that the converter rejects is reported.
    /// </summary>
    private static Result<Optional<T>> ParseOptionalValueFromFieldMap<T>(
        IReadOnlyDictionary<FieldType, ColumnToFieldMap> fieldMaps, DataRow row, FieldType fieldType, string paramDefaultValue, Func<string, string, Optional<T>> value)
    {
        if (fieldMaps.TryGetValue(fieldType, out var col))
        {
            var v = row[col.ColumnName].ToString();
            if (!string.IsNullOrWhiteSpace(v))
            {
                var param = !string.IsNullOrWhiteSpace(col.ParameterValue) ? col.ParameterValue : paramDefaultValue;
                var parsed = value(v, param);
                if (parsed.HasValue())
                {
                    // The Optional itself is wrapped, so callers test ResultType first and then
                    // HasValue.
                    return ValueResult.Wrap(parsed);
                }
                return new ErrorResult(string.Format("The value '{1}' of {0} cannot be interpreted.", EnumDisplayCache.GetDisplay(fieldType).Display, v));
            }
        }
        // Reached both when the column is unmapped and when the cell is blank; callers treat both
        // the same way, as "use the default".
        return new Result<Optional<T>>(OptionFactory.GetSharedInstance());
    }

    /// <summary>
    /// Matching trims the text and ignores case, but needs the exact word. " sharemargin " gives
    /// ShareMargin, while "Share Margin" gives an empty Optional, which becomes an interpretation
    /// error. The parameter is ignored.
    /// </summary>
    private static Optional<InstrumentType> InterpretInstrumentType(string value, string parameter)
    {
        value = value.Trim();
        if (value.Equals("SHARE", StringComparison.OrdinalIgnoreCase))
        {
            return InstrumentType.Share;
        }
        if (value.Equals("SHAREMARGIN", StringComparison.OrdinalIgnoreCase))
        {
            return InstrumentType.ShareMargin;
        }
        if (value.Equals("FOREX", StringComparison.OrdinalIgnoreCase))
        {
            return InstrumentType.Forex;
        }
        if (value.Equals("FUTURES", StringComparison.OrdinalIgnoreCase))
        {
            return InstrumentType.Futures;
        }
        return OptionFactory.GetSharedInstance();
    }

    /// <summary>
    /// BUY and SELL are accepted as synonyms for LONG and SHORT, so a file can reuse its
    /// transaction column's wording here.
    /// </summary>
    private static Optional<PositionType> InterpretPositionType(string value, string parameter)
    {
        value = value.Trim();
        if (value.Equals("LONG", StringComparison.OrdinalIgnoreCase) ||
            value.Equals("BUY", StringComparison.OrdinalIgnoreCase))
        {
            return PositionType.Long;
        }
        if (value.Equals("SHORT", StringComparison.OrdinalIgnoreCase) ||
            value.Equals("SELL", StringComparison.OrdinalIgnoreCase))
        {
            return PositionType.Short;
        }

        return OptionFactory.GetSharedInstance();
    }

    /// <summary>
    /// Only Buy or Sell is ever returned. The *_AND_ADD spellings map to the same two values, so
    /// "buy_and_add" gives Buy.
    /// </summary>
    private static Optional<TradeTransactionType> InterpretTransactionType(string value, string parameter)
    {
        //Available values for transaction.
        value = value.Trim();
        if (value.Equals("BUY", StringComparison.OrdinalIgnoreCase) ||
            value.Equals("BUY_AND_ADD", StringComparison.OrdinalIgnoreCase))
        {
            //Case insensitive
            return TradeTransactionType.Buy;
        }

        if (value.Equals("SELL", StringComparison.OrdinalIgnoreCase) ||
            value.Equals("SELL_AND_ADD", StringComparison.OrdinalIgnoreCase))
        {
            return TradeTransactionType.Sell;
        }

        return OptionFactory.GetSharedInstance();
    }

    /// <summary>
    /// Invariant culture with NumberStyles.Number allows a sign, surrounding whitespace, '.' as the
    /// decimal point and ',' as a thousands separator. For example, "1,234.50" gives 1234.50.
    /// Currency symbols and exponents are rejected. The parameter is ignored.
    /// </summary>
    private static Optional<decimal> InterpretDecimal(string value, string parameter)
    {
        if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal dec))
        {
            return dec;
        }
        return OptionFactory.GetSharedInstance();
    }

    /// <summary>
    /// bool.TryParse accepts only "true" or "false", ignoring case and surrounding whitespace.
    /// Values such as "1", "yes" or "Y" fail and are reported as uninterpretable.
    /// </summary>
    private static Optional<bool> InterpretBool(string value, string parameter)
    {
        if (bool.TryParse(value, out var res))
        {
            return res;
        }
        return OptionFactory.GetSharedInstance();
    }

    private static Optional<DateTime> InterpretDateTime(string value, string parameter)
    {
        // Only a parameter equal to "UK" (ignoring case) selects UK_DATE; "USA", "EU" or any other
        // text falls back to USA_DATE.
        var format = string.Equals(parameter, "UK", StringComparison.OrdinalIgnoreCase) ? DateTimeFormat.UK_DATE : DateTimeFormat.USA_DATE;
        if (DateTimeStringParser.TryParseDateInContext(value, format, out DateTime res))
        {
            return res;
        }
        return OptionFactory.GetSharedInstance();
    }

    /// <summary>
    /// Returns the cell text unchanged and untrimmed, so symbols and market names keep any inner or
    /// surrounding spaces. Blank text is already filtered out by the helpers.
    /// </summary>
    private static Optional<string> InterpretString(string value, string parameter)
    {
        return value;
    }
}
