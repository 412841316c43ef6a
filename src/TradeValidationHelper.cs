using System.Windows;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;

public sealed class TradeValidationHelper
{
	/// <summary>
	/// Shows a dialog through ValidationDialogs and returns false when the trade is null.
	/// </summary>
	public static bool IsTradeValid(FrameworkElement element, IOpenTrade trade)
	{
		return ValidationDialogs.ValidateNotNull(element, trade, "AddOrRemoveGroup", "AddOrRemoveMultipleAttribute");
	}

	public static bool IsTradeValid(FrameworkElement element, ICloseTrade trade)
	{
		// The same null check for a close trade, with its captions taken from the resource string
		// table.
		return ValidationDialogs.ValidateNotNull(element, trade, ResourceStrings.Lookup(-467541489), ResourceStrings.Lookup(-467541459));
	}
}
