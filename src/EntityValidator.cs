/*
 * Static helpers that guard a save and report its outcome through message boxes. Callers stop the
 * save when a guard returns false. Each ValidateEntity overload passes its argument and its own
 * text to ValidateNotNull. The list checks test item counts, and the remaining methods show fixed
 * notices or ask a Yes/No question. No state is kept between calls. Every box goes through
 * MessageBoxExtensions.ShowMessageBox with the caller's view, except the Exception branch of
 * ShowFailure, which calls view.ShowError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using PortfolioManager.Controller;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.Util;
using PortfolioManager.DataFeed.Core.Plugin;
using Views;

/// <summary>
/// Holds only static members, so callers use it by type name and never need an instance.
/// </summary>
public sealed class EntityValidator
{
	/// <summary>
	/// Shows the given message with an Exclamation icon and returns false when value is null, and
	/// returns true otherwise. Every ValidateEntity overload depends on this, so changing its icon
	/// or button changes all of them.
	/// </summary>
	public static bool ValidateNotNull(IMessageDialogService view, object value, string message, string caption)
	{
		// Because value is typed as object, this is a plain reference check; any == operator
		// defined on an entity type is not used here.
		if (value == null)
		{
			// The result is discarded because an OK-only box gives the caller no choice to act on.
			_ = MessageBoxExtensions.ShowMessageBox(view, message, caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// The overloads differ only in parameter type and text. The compiler picks one by the
	/// argument's declared type, so a variable declared as a base type gets that type's message.
	/// Passing a bare null literal matches many overloads and will not compile.
	/// </summary>
	public static bool ValidateEntity(IMessageDialogService view, AccountTransactionObject accountTransaction)
	{
		return ValidateNotNull(view, accountTransaction, "Account Allocation Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, DomainEntryVariable domainEntryVariable)
	{
		// Unlike the other overloads, this one takes its message and caption from
		// ResourceStrings.Lookup instead of literal text.
		return ValidateNotNull(view, domainEntryVariable, ResourceStrings.Lookup(-467473597), ResourceStrings.Lookup(-467473563));
	}
	public static bool ValidateEntity(IMessageDialogService view, CurrencyObject currency)
	{
		return ValidateNotNull(view, currency, "Currency Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, UserObject admin)
	{
		return ValidateNotNull(view, admin, "Admin Transaction Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, ParameterBaseObject formulaParameter)
	{
		return ValidateNotNull(view, formulaParameter, "Formula Parameter Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, IncludeObject formulaDependency)
	{
		return ValidateNotNull(view, formulaDependency, "Formula Dependency Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, SymbolObject formulaVariable)
	{
		return ValidateNotNull(view, formulaVariable, "Formula Variable Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, OutputFieldFormulaObject outputField)
	{
		return ValidateNotNull(view, outputField, "Output Field Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, LayoutObject layout)
	{
		return ValidateNotNull(view, layout, "Layout Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, InstrumentFormulaObject instrumentFormula)
	{
		return ValidateNotNull(view, instrumentFormula, "Instrument Formula Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, FormulaObject formula)
	{
		return ValidateNotNull(view, formula, "Formula Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, TestingDataSetObject testingDataSet)
	{
		return ValidateNotNull(view, testingDataSet, "Testing Data Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, CustomGridObject customGrid)
	{
		return ValidateNotNull(view, customGrid, "Custom Grid Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, CustomGridColumnObject customGridColumn)
	{
		return ValidateNotNull(view, customGridColumn, "Custom Column Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, CurrencyConversionMapObject currencyConversionMap)
	{
		return ValidateNotNull(view, currencyConversionMap, "Currency Conversion Is Invalid", "Save Error");
	}
	/// <summary>
	/// This overload and the TradeExpenseObject overload show the same "Trade Expense Is Invalid"
	/// text, so the box alone does not tell a user which of the two checks failed.
	/// </summary>
	public static bool ValidateEntity(IMessageDialogService view, TradeExpenseFormulaObject tradeExpenseFormula)
	{
		return ValidateNotNull(view, tradeExpenseFormula, "Trade Expense Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, AlertObject alert)
	{
		return ValidateNotNull(view, alert, "Alert Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, TradeExpenseObject tradeExpense)
	{
		return ValidateNotNull(view, tradeExpense, "Trade Expense Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, TradingNoteObject tradingNote)
	{
		return ValidateNotNull(view, tradingNote, "Trading Note Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, ActiveDataFeed activeDataFeed)
	{
		return ValidateNotNull(view, activeDataFeed, "Active Data Feed Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, DataFeedPluginInfo dataFeedPluginInfo)
	{
		return ValidateNotNull(view, dataFeedPluginInfo, "Data Feed Plugin Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, WatchListObject watchList)
	{
		return ValidateNotNull(view, watchList, "Watch List Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, TradeGroupObject tradeGroup)
	{
		return ValidateNotNull(view, tradeGroup, "Trade Group Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, TradeGroupUnionObject tradeGroupUnion)
	{
		return ValidateNotNull(view, tradeGroupUnion, "Trade Group Union Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, AccountObject account)
	{
		return ValidateNotNull(view, account, "Account Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, MarketTradingHoursPeriodObject marketTradingHoursPeriod)
	{
		return ValidateNotNull(view, marketTradingHoursPeriod, "Market Trading Hours Period Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, MarketObject market)
	{
		return ValidateNotNull(view, market, "Market Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, MarketTradingHoursTemplateObject marketTradingHoursTemplate)
	{
		return ValidateNotNull(view, marketTradingHoursTemplate, "Market Trading Hours Template Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, TickerBaseObject ticker)
	{
		return ValidateNotNull(view, ticker, "Ticker Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, BrokerageFormulaObject brokerageFormula)
	{
		// The text reads "Commission Structure" even though the parameter is a brokerage formula.
		// Keep this in mind when searching for the message a user reports.
		return ValidateNotNull(view, brokerageFormula, "Commission Structure Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, OpenShareTradeObject openShareTrade)
	{
		return ValidateNotNull(view, openShareTrade, "Share Trade Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, OpenTradeBaseObject openTradeBase)
	{
		return ValidateNotNull(view, openTradeBase, "Open Trade Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, PayoutObject payout)
	{
		return ValidateNotNull(view, payout, "Payout Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, CsvDataTemplateObject csvDataTemplate)
	{
		return ValidateNotNull(view, csvDataTemplate, "CSV Data Template Is Invalid", "Save Error");
	}
	public static bool ValidateEntity(IMessageDialogService view, CsvDataColumnObject csvDataColumn)
	{
		return ValidateNotNull(view, csvDataColumn, "CSV Data Column Is Invalid", "Save Error");
	}

	/// <summary>
	/// Returns false with a "No transactions provided." box when the sequence is empty. The list
	/// itself must not be null, because Any throws ArgumentNullException on null.
	/// </summary>
	public static bool ValidateHasItems(IMessageDialogService view, IEnumerable<AustralianDividendObject> list)
	{
		if (!list.Any())
		{
			_ = MessageBoxExtensions.ShowMessageBox(view, "No transactions provided.", "Save Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Accepts exactly one item. With 0 items the user is asked to select one; with 3, Count() is 3
	/// &gt; 1, so the "more than 1" box shows. Only a single item reaches true.
	/// </summary>
	public static bool ValidateSingleItem(IMessageDialogService view, IEnumerable<AustralianDividendObject> list)
	{
		if (!list.Any())
		{
			_ = MessageBoxExtensions.ShowMessageBox(view, "Please select at least 1 transaction.", "Save Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			return false;
		}

		// Any and Count each enumerate the sequence, so a deferred LINQ query passed in runs up to
		// twice here.
		if (list.Count() > 1)
		{
			_ = MessageBoxExtensions.ShowMessageBox(view, "Cannot save more than 1 transaction at a time.", "Save Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Same check and text as the AustralianDividendObject version. Each element type has its own
	/// copy, so a change to one should be repeated in the others.
	/// </summary>
	public static bool ValidateHasItems(IMessageDialogService view, IEnumerable<DividendObject> list)
	{
		if (!list.Any())
		{
			_ = MessageBoxExtensions.ShowMessageBox(view, "No transactions provided.", "Save Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Same zero/one/many rule as the other ValidateSingleItem overloads, for DividendObject lists.
	/// </summary>
	public static bool ValidateSingleItem(IMessageDialogService view, IEnumerable<DividendObject> list)
	{
		if (!list.Any())
		{
			_ = MessageBoxExtensions.ShowMessageBox(view, "Please select at least 1 transaction.", "Save Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			return false;
		}

		if (list.Count() > 1)
		{
			_ = MessageBoxExtensions.ShowMessageBox(view, "Cannot save more than 1 transaction at a time.", "Save Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Same empty check for TrustDistributionObject lists. Only these three element types have list
	/// checks.
	/// </summary>
	public static bool ValidateHasItems(IMessageDialogService view, IEnumerable<TrustDistributionObject> list)
	{
		if (!list.Any())
		{
			_ = MessageBoxExtensions.ShowMessageBox(view, "No transactions provided.", "Save Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Same zero/one/many rule for TrustDistributionObject lists. For example, 2 selected
	/// distributions give false with the "more than 1" box.
	/// </summary>
	public static bool ValidateSingleItem(IMessageDialogService view, IEnumerable<TrustDistributionObject> list)
	{
		if (!list.Any())
		{
			_ = MessageBoxExtensions.ShowMessageBox(view, "Please select at least 1 transaction.", "Save Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			return false;
		}

		if (list.Count() > 1)
		{
			_ = MessageBoxExtensions.ShowMessageBox(view, "Cannot save more than 1 transaction at a time.", "Save Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Reports a failure while reading formulas. It returns nothing, so the caller must decide on
	/// its own whether to continue.
	/// </summary>
	public static void ShowWarning(IMessageDialogService view)
	{
		_ = MessageBoxExtensions.ShowMessageBox(view, "Error occurred while reading formulas.", "Read Formula", MessageBoxButton.OK, MessageBoxImage.Exclamation);
	}

	/// <summary>
	/// Uses the overload without an icon argument, so the box shows whatever that overload supplies
	/// by default.
	/// </summary>
	public static void ShowMessage(IMessageDialogService view)
	{
		_ = MessageBoxExtensions.ShowMessageBox(view, "Perform up or down which move selected element.", "Up/Down Confirm", MessageBoxButton.OK);
	}

	/// <summary>
	/// A general save-failure notice with no detail text. For a message or exception taken from a
	/// result, use ShowFailure.
	/// </summary>
	public static void ShowAlert(IMessageDialogService view)
	{
		_ = MessageBoxExtensions.ShowMessageBox(view, "Error occurred while saving.", "Save Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
	}

	/// <summary>
	/// Only a Yes answer gives true; any other result from the Yes/No box is treated as a refusal
	/// to save.
	/// </summary>
	public static bool ConfirmAction(IMessageDialogService view)
	{
		return MessageBoxExtensions.ShowMessageBox(view, "Would you like to save all changes?", "Save Confirm", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
	}

	/// <summary>
	/// The count of selectedList fills the placeholder. For example, three selected items give
	/// "Would you like to save the transactions for 3 client(s)?". Because
	/// IEnumerable&lt;object&gt; is covariant, a list of any reference type can be passed.
	/// </summary>
	public static bool ConfirmItemCount(IMessageDialogService view, IEnumerable<object> selectedList)
	{
		return MessageBoxExtensions.ShowMessageBox(view, String.Format("Would you like to save the transactions for {0} client(s)?", selectedList.Count()), "Save Confirm", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
	}

	/// <summary>
	/// Uses the Hand icon with the caption "Failure". The validation boxes above use Exclamation
	/// instead.
	/// </summary>
	public static void ShowStopError(IMessageDialogService view)
	{
		_ = MessageBoxExtensions.ShowMessageBox(view, "Failure.", "Failure", MessageBoxButton.OK, MessageBoxImage.Hand);
	}

	/// <summary>
	/// Shows the ErrorMessage text of readOnlyErrors unchanged under an "Error" caption.
	/// readOnlyErrors must not be null, since its property is read directly.
	/// </summary>
	public static void ShowValidationErrors(IMessageDialogService view, IReadOnlyErrors readOnlyErrors)
	{
		_ = MessageBoxExtensions.ShowMessageBox(view, readOnlyErrors.ErrorMessage, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
	}

	/// <summary>
	/// Reports a failed save result. An ErrorMessage shows its message in a "Save Error" box, an
	/// Exception goes to view.ShowError, and any other ErrorType throws InvalidEnumException, so
	/// adding a new ErrorReportKind value needs a branch here or callers will get that exception.
	/// </summary>
	public static void ShowFailure(IMessageDialogService view, ErrorResult newElement)
	{
		if (newElement.ErrorType == ErrorReportKind.ErrorMessage)
		{
			// Unlike the validation boxes, this branch uses the Hand icon, matching ShowStopError
			// and ShowValidationErrors.
			_ = MessageBoxExtensions.ShowMessageBox(view, newElement.ErrorMessage, "Save Error", MessageBoxButton.OK, MessageBoxImage.Hand);
		}
		else if (newElement.ErrorType == ErrorReportKind.Exception)
		{
			view.ShowError(newElement.Exception);
		}
		else
		{
			throw new InvalidEnumException(newElement.ErrorType, "Not handled error type.");
		}
	}
}
