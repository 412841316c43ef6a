using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using PortfolioManager.DatabaseModel;

namespace Views
{
    /// <summary>
    /// Read-only details of one open trade of any kind (share, margin, futures or forex): the
    /// open positions panel's "show trade details" action opens it through
    /// TradeWindowHelper.EditOpenPortfolioEntryForHistoric.
    /// </summary>
    public sealed class OpenTradeClone_Window : Window
    {
        public OpenTradeClone_Window(UserSession session, IPersistentObjectSet<OpenTradeBaseObject> openTrade)
        {
            DataContext = openTrade.Current();
            var panel = new StackPanel { Margin = new Thickness(8) };
            AddField(panel, "Ticker", "TickerBaseObject");
            AddField(panel, "Account", "AccountObject");
            AddField(panel, "Position", "PositionType");
            AddField(panel, "Date", "TransactionDateTime");
            Content = panel;
            SizeToContent = SizeToContent.WidthAndHeight;
        }

        private static void AddField(Panel panel, string label, string path)
        {
            var row = new StackPanel { Orientation = Orientation.Horizontal };
            row.Children.Add(new TextBlock { Text = label, Width = 100 });
            var value = new TextBlock();
            value.SetBinding(TextBlock.TextProperty, new Binding(path) { Mode = BindingMode.OneWay });
            row.Children.Add(value);
            panel.Children.Add(row);
        }
    }
}
