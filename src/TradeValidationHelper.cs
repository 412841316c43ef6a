using System.Windows;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using PortfolioManager.InputView.InputControl.Account;
using PortfolioManager.UI.ViewPanel.Trade.Tree;

public sealed class TradeValidationHelper
{
	/// <summary>
	/// Shows a dialog through ValidationDialogs and returns false when the trade is null.
	/// </summary>
	public static bool IsTradeValid(FrameworkElement element, IOpenTrade trade)
	{
		return ValidationDialogs.ValidateNotNull(element, trade, "AddOrRemoveGroup", "AddOrRemoveMultipleAttribute");
	}

	public static bool IsTradeValid(FrameworkElement element, AccountModel account)
	{
		// The same null check for an account, with its captions taken from the resource string
		// table.
		return ValidationDialogs.ValidateNotNull(element, account, ResourceStrings.Lookup(-467541489), ResourceStrings.Lookup(-467541459));
	}
}
