/*
 * Ties a payout editor's account to its currency conversion. ApplyDefaultAccount puts the user's
 * default account on the payout. LinkPayoutAccount subscribes so that, whenever the payout's
 * account changes to a non-null value, the conversion target becomes that account's currency, and
 * the editor's rate box and description are updated.
 */
using PortfolioManager.DatabaseModel;

public static class PayoutLinkHelper
{
	public static void ApplyDefaultAccount<ViewT>(IPayoutEditor<ViewT> editor) where ViewT : IReferenceDataListener
	{
		editor.PayoutObject.AccountObject = editor.This.Session.UserObject.DefaultAccountObject;
	}

	public static void LinkPayoutAccount<ViewT>(IPayoutEditor<ViewT> editor, PortfolioManager.Util.PropertyChangedLinker.PropertyChangedLinks links) where ViewT : IReferenceDataListener
	{
		links.SubscribeLazy<PayoutObject, AccountObject>(
			editor.PayoutObject,
			payout => payout.AccountObject,
			() => editor.PayoutObject.AccountObject != null,
			() =>
			{
				// The target is set first, so the reads below see the new currency.
				editor.PayoutObject.CurrencyConversionRateObject.TargetCurrencyObject = editor.PayoutObject.AccountObject.CurrencyObject;
				CurrencyObject sourceCurrency = editor.PayoutObject.CurrencyConversionRateObject.SourceCurrencyObject;
				CurrencyObject targetCurrency = editor.PayoutObject.CurrencyConversionRateObject.TargetCurrencyObject;
				// Rate entry is enabled only when source and target currencies differ.
				editor.IsCurrencyConversionRateTextBoxEnabled = sourceCurrency != targetCurrency;
				editor.CurrencyConversionDescription = string.Format(ResourceStrings.Lookup(-467478698), sourceCurrency.Code, targetCurrency.Code);
			});
	}
}
