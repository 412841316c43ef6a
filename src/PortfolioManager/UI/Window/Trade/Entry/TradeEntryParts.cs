using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

// The parts OpenFuturesTradeWindow.xaml places in its group boxes. Each binds to the window's own
// properties (the window is their DataContext), so they hold no state of their own.
namespace PortfolioManager.UI.Window.View.Grid.BackingView
{
    internal static class TradeEntryPartBuilder
    {
        /// <summary>
        /// A labelled combo box listing the items at itemsPath and two-way bound to selectedPath.
        /// </summary>
        public static void AddChoice(Panel panel, string label, string itemsPath, string selectedPath)
        {
            panel.Children.Add(new Label { Content = label });
            var comboBox = new ComboBox();
            comboBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(itemsPath));
            comboBox.SetBinding(Selector.SelectedItemProperty, new Binding(selectedPath) { Mode = BindingMode.TwoWay });
            panel.Children.Add(comboBox);
        }
    }

    /// <summary>
    /// The traded ticker, the account and the market of the trade.
    /// </summary>
    public sealed class Backing_TradeView : UserControl
    {
        public Backing_TradeView()
        {
            var panel = new StackPanel();
            TradeEntryPartBuilder.AddChoice(panel, "Ticker", "TickerBaseObjects", "OpenTradeBaseObject.TickerBaseObject");
            TradeEntryPartBuilder.AddChoice(panel, "Account", "ActiveAccountObjects", "OpenTradeBaseObject.AccountObject");
            TradeEntryPartBuilder.AddChoice(panel, "Market", "MarketObjects", "SelectedMarketObject");
            Content = panel;
        }
    }

    /// <summary>
    /// The brokerage formula the trade's costs are worked out with.
    /// </summary>
    public sealed class Backing_TradeConditionView : UserControl
    {
        public Backing_TradeConditionView()
        {
            var panel = new StackPanel();
            TradeEntryPartBuilder.AddChoice(panel, "Brokerage", "BrokerageFormulaObjects", "OpenTradeBaseObject.BrokerageFormulaObject");
            Content = panel;
        }
    }

    /// <summary>
    /// The instrument formula linked to the margin trade.
    /// </summary>
    public sealed class Backing_InstrumentFormulaObjectLink : UserControl
    {
        public Backing_InstrumentFormulaObjectLink()
        {
            var panel = new StackPanel();
            TradeEntryPartBuilder.AddChoice(panel, "Instrument formula", "InstrumentFormulaObjects", "SelectedInstrumentFormulaObject");
            Content = panel;
        }
    }
}

namespace PortfolioManager.UI.Window.Trade.Entry.Common
{
    /// <summary>
    /// Comment tab of a trade window. The trade objects have no comment field to bind to, so this
    /// stays a blank placeholder.
    /// </summary>
    public sealed class TradeCommentView : UserControl
    {
    }
}

namespace PortfolioManager.UI.Window.Trade.Entry.Util
{
    /// <summary>
    /// Lists the trade's trading notes; the selection is the window's SelectedTradingNoteObject,
    /// which its open and delete buttons act on.
    /// </summary>
    public sealed class TradingNoteTab : UserControl
    {
        public TradingNoteTab()
        {
            var list = new ListBox();
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("TradingNotesSession.DatabaseModelObjectCollection"));
            list.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding("SelectedTradingNoteObject") { Mode = BindingMode.TwoWay });
            Content = list;
        }
    }
}
