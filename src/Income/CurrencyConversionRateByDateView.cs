using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.CurrencyConversionCalc;

namespace Views
{
    /// <summary>
    /// The dialog a trade window's conversion-rate control opens: the user enters an amount in the
    /// source currency and what it came to in the target currency, and the rate between them goes
    /// back to the trade on OK. The layout is built here, as the program has no page for it.
    /// </summary>
    public sealed class CurrencyConversionRateByDateView : LoggedDxWindow, ICurrencyConversionView
    {
        private readonly CurrencyConversionCalcPresenter viewModel;

        public CurrencyConversionRateByDateView(CurrencyObject sourceCurrency, CurrencyObject targetCurrency)
        {
            viewModel = new CurrencyConversionCalcPresenter(this, sourceCurrency, targetCurrency);
            DataContext = ViewModel();
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Content = BuildLayout();
        }

        public CurrencyConversionCalcPresenter ViewModel()
        {
            return viewModel;
        }

        private static UIElement BuildLayout()
        {
            var grid = new Grid { Margin = new Thickness(8) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(140) });
            for (int row = 0; row < 4; row++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            AddRow(grid, 0, new TextBlock(), "FromCurrency.Code", new TextBox(), TextBox.TextProperty, "FromValue");
            AddRow(grid, 1, new TextBlock(), "ToCurrency.Code", new TextBox(), TextBox.TextProperty, "ToValue");
            AddRow(grid, 2, new TextBlock { Text = "=" }, null, new TextBlock(), TextBlock.TextProperty, "ConversionRate");

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
            var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 70, Margin = new Thickness(0, 0, 4, 0) };
            ok.SetBinding(Button.CommandProperty, new Binding("OkCommand"));
            var cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 70 };
            cancel.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            Grid.SetRow(buttons, 3);
            Grid.SetColumnSpan(buttons, 2);
            grid.Children.Add(buttons);
            return grid;
        }

        private static void AddRow(Grid grid, int row, TextBlock label, string labelPath, FrameworkElement value, DependencyProperty valueProperty, string valuePath)
        {
            if (labelPath != null)
            {
                label.SetBinding(TextBlock.TextProperty, new Binding(labelPath));
            }
            label.Margin = new Thickness(0, 4, 8, 4);
            label.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(label, row);
            grid.Children.Add(label);

            value.Margin = new Thickness(0, 4, 0, 4);
            value.SetBinding(valueProperty, new Binding(valuePath) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            Grid.SetRow(value, row);
            Grid.SetColumn(value, 1);
            grid.Children.Add(value);
        }
    }
}
