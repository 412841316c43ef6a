/*
 * Code-behind for a view that shows a ticker and, when its label is selected, opens a TickerWindow
 * for that ticker as a dialog owned by the window hosting the view. Text alignment defaults to
 * left.
 */
using System.Windows;
using PortfolioManager.BusinessModel;
using PortfolioManager.Util;

namespace Views
{
    public sealed partial class TickerHyperlinkView :
        ObservableViewBase
    {
        public TickerHyperlinkView()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register("TextAlignment",
                                        typeof(TextAlignment),
                                        typeof(TickerHyperlinkView),
                                        new PropertyMetadata(TextAlignment.Left));

        public static readonly DependencyProperty TickerBaseProperty =
            DependencyProperty.Register("TickerBase",
                                        typeof(TickerBase),
                                        typeof(TickerHyperlinkView));

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        public TickerBase TickerBase
        {
            get { return (TickerBase)GetValue(TickerBaseProperty); }
            set { SetValue(TickerBaseProperty, value); }
        }

        private void GridSecurityTickerLabel_OnSelected(object sender, RoutedEventArgs e)
        {
            // GetWindow returns null when the view is not inside a window, and that null is passed
            // on as the owner.
            Window window = Window.GetWindow(this);

            // The TickerWindow is built inside a lambda from the TickerBase current at selection
            // time, leaving its construction to the launcher.
            DialogLauncher.ShowDialogSafely(() => new TickerWindow(TickerBase), window);
        }
    }
}
