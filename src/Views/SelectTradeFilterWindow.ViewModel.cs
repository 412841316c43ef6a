/*
 * Exposes the window's bindable state: four read-only lists fetched through UnitOfWork, the user's
 * current choice from each, and the filter model being edited. Each selection setter passes
 * SetProperty its backing field, the new value, an expression naming the property, and a wrapper
 * built from the value held before the change. The list properties are expression-bodied, so every
 * read walks the UnitOfWork call chain again instead of keeping a copy in this class. The
 * selected-list fields start as empty collections and the single selections start as null until
 * Init fills them from the filter.
 */
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.SelectTradeFilter;
using System.Collections.Generic;

namespace Views
{
    public sealed partial class SelectTradeFilterWindow
    {
        public ReadOnlyCustomBindingList<AccountObject> AccountObjects => UnitOfWork.GetDividends().GetAccountObjects().DatabaseModelObjectCollection;

        public AccountObject SelectedAccountObject
        {
            get { return selectedAccountObject; }
            set
            {
                // SelectedAccountObject is read while the arguments are built, before SetProperty
                // runs, so the wrapper receives the previous account rather than value.
                SetProperty(ref selectedAccountObject, value, () => this.Get(() => SelectedAccountObject), new SelectedAccountHolder<AccountObject>(SelectedAccountObject));
            }
        }

        public ReadOnlyCustomBindingList<TradeGroupObject> TradeGroupObjects => UnitOfWork.GetTaxLots().GetTradeGroupObjects().DatabaseModelObjectCollection;

        public System.Collections.Generic.IList<TradeGroupObject> SelectedTradeGroupObjects
        {
            get { return selectedTradeGroupObjects; }
            set
            {
                SetProperty(ref selectedTradeGroupObjects, value, () => this.Get(() => SelectedTradeGroupObjects), new TradeGroupSelection<IList<TradeGroupObject>>(SelectedTradeGroupObjects));
            }
        }

        public ReadOnlyCustomBindingList<TradeGroupUnionObject> TradeGroupUnionObjects => UnitOfWork.GetTradeGroupUnionController().GetTradeGroupUnions().DatabaseModelObjectCollection;

        public System.Collections.Generic.IList<TradeGroupUnionObject> SelectedTradeGroupUnionObjects
        {
            get { return selectedTradeGroupUnionObjects; }
            set
            {
                SetProperty(ref selectedTradeGroupUnionObjects, value, () => this.Get(() => SelectedTradeGroupUnionObjects), new TradeGroupUnionListAccessor<IList<TradeGroupUnionObject>>(SelectedTradeGroupUnionObjects));
            }
        }

        public ReadOnlyCustomBindingList<WatchListObject> WatchListObjects => UnitOfWork.GetCurrencies().GetWatchLists().DatabaseModelObjectCollection;

        public WatchListObject SelectedWatchListObject
        {
            get { return selectedWatchListObject; }
            set
            {
                SetProperty(ref selectedWatchListObject, value, () => this.Get(() => SelectedWatchListObject), new PropertyChangeRule<WatchListObject>(SelectedWatchListObject));
            }
        }

        public TradesFilterModel TradesFilterModel => tradesFilterModel;
    }
}
