/*
 * Converts parsed open and close trades into import trade objects for an account, choosing the
 * import type from the source's runtime type: share, share margin, futures or forex. Every mapper
 * resolves the ticker first, then the shared trade fields, then any type-specific fields. The
 * ticker step sets the conversion rate's source currency, and the shared step sets its target to
 * the account currency, so expenses built afterwards see both currencies. A missing ticker is
 * recorded as a mapping error, while an unrecognised trade type throws.
 */
using System;
using PortfolioManager.DatabaseModel;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;
using TradeBase = PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate.TradeBase;

public sealed class TradeImportMapper {

	public static ImportOpenTradeBase MapOpenTrade(OpenTradeBase openTradeBase, AccountContext accountContext) {
		// The type tests run in sequence, and the first one that matches picks the import type.
		if (openTradeBase is OpenShareTrade) {
			var importOpenShareTrade = new ImportOpenShareTrade();
			ToImportOpenShareTrade((OpenShareTrade) openTradeBase, importOpenShareTrade, accountContext);
			return importOpenShareTrade;
		}

		if (openTradeBase is OpenShareMarginTrade) {
			var importOpenShareMarginTrade = new ImportOpenShareMarginTrade();
			ToImportOpenShareMarginTrade((OpenShareMarginTrade) openTradeBase, importOpenShareMarginTrade, accountContext);
			return importOpenShareMarginTrade;
		}

		if (openTradeBase is OpenFuturesTrade) {
			var importOpenFuturesTrade = new ImportOpenFuturesTrade();
			ToImportOpenFuturesTrade((OpenFuturesTrade) openTradeBase, importOpenFuturesTrade, accountContext);
			return importOpenFuturesTrade;
		}

		if (openTradeBase is OpenForexTrade) {
			var importOpenForexTrade = new ImportOpenForexTrade();
			ToImportOpenForexTrade((OpenForexTrade) openTradeBase, importOpenForexTrade, accountContext);
			return importOpenForexTrade;
		}

		// A null trade fails every type test and then throws a NullReferenceException from GetType
		// here.
		throw new Exception($"{nameof(openTradeBase)} has an unsupported type '{openTradeBase.GetType()}'.");
	}

	private static void ToImportTradeBase(OpenTradeBase a, ImportOpenTradeBase b, AccountContext o) {
		// Only open trades get trade groups and a brokerage formula, because the close path never
		// calls this method.
		b.TradeGroupObjects = new ResultList<TradeGroupObject>(o.GetTradeGroups());
		b.BrokerageFormulaObject = o.GetBrokerageFormula();
		ToImportTradeBaseCore(a, b, o);
	}

	private static void ToImportOpenShareTrade(OpenShareTrade a, ImportOpenShareTrade b, AccountContext o) {
		// The ticker is resolved first, so the source currency is already set when expenses copy
		// it.
		ToImportTickerBaseObject(o, a, b);
		ToImportTradeBase(a, b, o);
	}

	private static void ToImportOpenMarginTradeBase(OpenMarginTradeBase a, ImportOpenMarginTradeBase b, AccountContext o) {
		ToImportTradeBase(a, b, o);
		b.IsFixedMargin = a.IsFixedMargin;
		b.LeverageOrMarginPerContract = a.LeverageOrMarginPerContract;
	}

	private static void ToImportOpenShareMarginTrade(OpenShareMarginTrade a, ImportOpenShareMarginTrade b, AccountContext o) {
		ToImportTickerBaseObject(o, a, b);
		ToImportOpenMarginTradeBase(a, b, o);
	}

	private static void ToImportOpenFuturesTrade(OpenFuturesTrade a, ImportOpenFuturesTrade b, AccountContext o) {
		ToImportTickerBaseObject(o, a, b);
		ToImportOpenMarginTradeBase(a, b, o);
		b.TickSize = a.TickSize;
		b.TickValue = a.TickValue;
	}

	private static void ToImportOpenForexTrade(OpenForexTrade a, ImportOpenForexTrade b, AccountContext o) {
		ToImportTickerBaseObject(o, a, b);
		ToImportOpenMarginTradeBase(a, b, o);
		b.LotSize = a.LotSize;
	}

	private static void ToImportTradeBaseCore(TradeBase a, ImportTradeBase b, AccountContext o) {
		b.AccountObject = o.GetAccount();
		b.PositionType = a.PositionType;
		b.TransactionDateTime = a.TransactionDateTime;
		b.Price = a.Price;
		b.Quantity = a.Quantity;
		// This depends on the account assigned above, and it throws if GetAccount returned null.
		b.CurrencyConversionRate.TargetCurrencyObject = b.AccountObject.CurrencyObject;

		var currencyConversionRate = a.CurrencyConversionRate;

		// A missing rate defaults to 1.0; for example, a trade without a rate gets 1.0 even if the
		// ticker's currency differs from the account's.
		if (currencyConversionRate.HasValue) {
			b.CurrencyConversionRate.ConversionRate = currencyConversionRate.Value;
		}
		else {
			b.CurrencyConversionRate.ConversionRate = 1.0m;
		}

		// Notes and expenses are built last because both copy the date and currencies already set
		// on b.
		ToImportTradingNotes(a, b);
		ToImportTradeExpenses(a, b);
	}

	private static void ToImportTickerBaseObject(AccountContext a, TradeBase b, ImportTradeBase o) {
		// The lookup uses TickerIdentifier, while the error message shows TickerSymbol.
		if (a.GetTickers().TryGetValue(b.TickerIdentifier, out var tickerBaseObject)) {
			o.TickerBaseObject = tickerBaseObject;
			o.CurrencyConversionRate.SourceCurrencyObject = tickerBaseObject.CurrencyObject;
		}
		else {
			// On a miss the ticker and source currency stay as they were, and mapping continues,
			// leaving the problem in MappingErrors.
			o.MappingErrors.AddError("TransactionTickerNotFound", new ErrorResult($"A ticker with symbol {b.TickerSymbol} was not found in the system. Please edit current import settings and change import profile from 'Trading' to 'TradingAndMarketData' or create the ticker manually in the system."));
		}
	}

	private static void ToImportTradeExpenses(TradeBase a, ImportTradeBase b) {
		// Each expense takes the trade's date and source currency; both its rates are fixed at 1.0
		// and flagged as not available, and the to-trade rate maps the source currency to itself.
		foreach (var tradeExpense in a.TradeExpenses) {
			var importTradeExpense = new ImportTradeExpense {
				Name = EnumDisplayCache.GetDisplay(tradeExpense.TradeExpenseType).Display,
				TradeExpenseType = tradeExpense.TradeExpenseType,
				Amount = tradeExpense.Amount,
				IsTransactionDateTimeDifferent = false,
				TransactionDateTime = b.TransactionDateTime,
				IsCurrencyDifferent = false,
				CurrencyObject = b.CurrencyConversionRate.SourceCurrencyObject,
				IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate = false,
				ToAccountCurrencyCurrencyConversionRate = {
					SourceCurrencyObject = b.CurrencyConversionRate.SourceCurrencyObject,
					TargetCurrencyObject = b.CurrencyConversionRate.TargetCurrencyObject,
				},
				IsToAccountCurrencyCurrencyConversionRateAvailable = false,
				ToTradeCurrencyCurrencyConversionRate = {
					SourceCurrencyObject = b.CurrencyConversionRate.SourceCurrencyObject, 
					TargetCurrencyObject = b.CurrencyConversionRate.SourceCurrencyObject, 
				},
				IsToTradeCurrencyCurrencyConversionRateAvailable = false,
			};
			// The rates are set after the initializer, because its nested blocks set only the
			// currencies.
			importTradeExpense.ToAccountCurrencyCurrencyConversionRate.ConversionRate = 1.0m;
			importTradeExpense.ToTradeCurrencyCurrencyConversionRate.ConversionRate = 1.0m;
			b.ImportTradeExpenses.Add(importTradeExpense);
		}
	}

	private static void ToImportTradingNotes(TradeBase a, ImportTradeBase b) {
		foreach (var tradingNote in a.TradingNotes) {
			// Every note gets the same title and the Other type; only the text comes from the
			// source note.
			var importTradingNote = new ImportTradingNote {
				Title = "Trade note",
				DateTime = b.TransactionDateTime,
				TradingNoteType = PortfolioManager.DatabaseModel.TradingNote.TradingNoteType.Other,
				Text = tradingNote.Text,
			};
			b.ImportTradingNotes.Add(importTradingNote);
		}
	}

	/// <summary>
	/// Close trades use the same type dispatch but get no trade groups, brokerage formula or margin
	/// settings.
	/// </summary>
	public static ImportCloseTradeBase MapCloseTrade(CloseTradeBase closeTradeBase, AccountContext accountContext) {
		if (closeTradeBase is CloseShareTrade) {
			var importCloseShareTrade = new ImportCloseShareTrade();
			ToImportCloseShareTrade((CloseShareTrade) closeTradeBase, importCloseShareTrade, accountContext);
			return importCloseShareTrade;
		}

		if (closeTradeBase is CloseShareMarginTrade) {
			var importCloseShareMarginTrade = new ImportCloseShareMarginTrade();
			ToImportCloseShareMarginTrade((CloseShareMarginTrade) closeTradeBase, importCloseShareMarginTrade, accountContext);
			return importCloseShareMarginTrade;
		}

		if (closeTradeBase is CloseFuturesTrade) {
			var importCloseFuturesTrade = new ImportCloseFuturesTrade();
			ToImportCloseFuturesTrade((CloseFuturesTrade) closeTradeBase, importCloseFuturesTrade, accountContext);
			return importCloseFuturesTrade;
		}

		if (closeTradeBase is CloseForexTrade) {
			var importCloseForexTrade = new ImportCloseForexTrade();
			ToImportCloseForexTrade((CloseForexTrade) closeTradeBase, importCloseForexTrade, accountContext);
			return importCloseForexTrade;
		}

		// As with open trades, a null argument reaches this line and throws from GetType.
		throw new Exception($"{nameof(closeTradeBase)} has an unsupported type '{closeTradeBase.GetType()}'.");
	}

	private static void ToImportCloseTradeBase(CloseTradeBase a, ImportCloseTradeBase b, AccountContext o) {
		ToImportTradeBaseCore(a, b, o);
	}

	private static void ToImportCloseShareTrade(CloseShareTrade a, ImportCloseShareTrade b, AccountContext o) {
		ToImportTickerBaseObject(o, a, b);
		ToImportCloseTradeBase(a, b, o);
	}

	/// <summary>
	/// This adds nothing to ToImportCloseTradeBase, so margin close trades share the plain close
	/// mapping.
	/// </summary>
	private static void ToImportCloseMarginTradeBase(CloseMarginTradeBase a, ImportCloseMarginTradeBase b, AccountContext o) {
		ToImportCloseTradeBase(a, b, o);
	}

	private static void ToImportCloseShareMarginTrade(CloseShareMarginTrade a, ImportCloseShareMarginTrade b, AccountContext o) {
		ToImportTickerBaseObject(o, a, b);
		ToImportCloseMarginTradeBase(a, b, o);
	}

	private static void ToImportCloseForexTrade(CloseForexTrade a, ImportCloseForexTrade b, AccountContext o) {
		ToImportTickerBaseObject(o, a, b);
		ToImportCloseMarginTradeBase(a, b, o);
	}

	private static void ToImportCloseFuturesTrade(CloseFuturesTrade a, ImportCloseFuturesTrade b, AccountContext o) {
		ToImportTickerBaseObject(o, a, b);
		ToImportCloseMarginTradeBase(a, b, o);
	}
}
