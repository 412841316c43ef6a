/*
 * Holds two bindable lists for one page of the transaction import window, one of open trades and
 * one of import close trades, each paired with a bindable selected entry. The constructor creates
 * both lists empty, so anything reading them before data is loaded gets a list rather than null.
 * Each setter passes its backing field, the value and a lambda naming the property to the
 * inherited SetProperty.
 */
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.UI.Window.ImportTransaction
{
    public class Page9Model: SimpleBindableObject
    {
        public Page9Model()
        {
            openTrades = new CustomBindingList<PortfolioManager.ImportTransaction.Core.TradeModel.Final.IOpenTrade>();
            importCloseTrades = new CustomBindingList<PortfolioManager.ImportTransaction.Core.TradeModel.Final.ImportCloseTradeBase>();
        }

        /// <summary>
        /// Assigning through OpenTrades replaces the whole instance, so items added to the earlier
        /// list stay in that old list.
        /// </summary>
        private CustomBindingList<PortfolioManager.ImportTransaction.Core.TradeModel.Final.IOpenTrade> openTrades;
        public CustomBindingList<PortfolioManager.ImportTransaction.Core.TradeModel.Final.IOpenTrade> OpenTrades
        {
            get => openTrades;
            set => SetProperty(ref openTrades, value, () => OpenTrades);
        }

        private CustomBindingList<PortfolioManager.ImportTransaction.Core.TradeModel.Final.ImportCloseTradeBase> importCloseTrades;
        public CustomBindingList<PortfolioManager.ImportTransaction.Core.TradeModel.Final.ImportCloseTradeBase> ImportCloseTrades
        {
            get => importCloseTrades;
            set => SetProperty(ref importCloseTrades, value, () => ImportCloseTrades);
        }

        /// <summary>
        /// Starts null. It is kept apart from OpenTrades and is not cleared when that list is
        /// replaced, so it can still point to an item from an earlier list.
        /// </summary>
        private PortfolioManager.ImportTransaction.Core.TradeModel.Final.IOpenTrade selectedOpenTrade;
        public PortfolioManager.ImportTransaction.Core.TradeModel.Final.IOpenTrade SelectedOpenTrade
        {
            get => selectedOpenTrade;
            set => SetProperty(ref selectedOpenTrade, value, () => SelectedOpenTrade);
        }

        /// <summary>
        /// Like SelectedOpenTrade, it is not tied to ImportCloseTrades and keeps its value when
        /// that list is swapped.
        /// </summary>
        private PortfolioManager.ImportTransaction.Core.TradeModel.Final.ImportCloseTradeBase selectedImportCloseTradeBase;
        public PortfolioManager.ImportTransaction.Core.TradeModel.Final.ImportCloseTradeBase SelectedImportCloseTradeBase
        {
            get => selectedImportCloseTradeBase;
            set => SetProperty(ref selectedImportCloseTradeBase, value, () => SelectedImportCloseTradeBase);
        }
    }
}
