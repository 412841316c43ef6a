/*
 * Editor for an editable entity whose base class gets the currency collection's session and a
 * currency object fetched from that same collection.
 */
using System;
using System.Linq;
using PortfolioManager.DatabaseModel;

public sealed class CurrencyEditor : CurrencyEditorBase<IEditableEntity>
{
   private readonly IObjectCollection<CurrencyObject> _currency;

   public CurrencyEditor(IEditableEntity priceHistoryData, IObjectCollection<CurrencyObject> currency) : base(priceHistoryData, currency.GetSession(), GetFirstPair(currency)) { _currency = currency; }

   public override string Title { get { return ResourceStrings.Lookup(-467477434); } }

   private static CurrencyObject GetFirstPair(IObjectCollection<CurrencyObject> currency)
   {
      // Passes an empty key array, so the lookup is given no keys at all.
      return currency.GetByKeys<CurrencyObject>(Array.Empty<object>());
   }
}
