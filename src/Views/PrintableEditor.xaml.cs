/*
 * Declares a WPF editor control with three bindable dependency properties, a printing-mode flag, a
 * text editing style and a market, all used by the control's XAML, which the constructor loads.
 */
using System.Windows;
using PortfolioManager.BusinessModel;

namespace Views
{
	public sealed partial class PrintableEditor : ObservableViewBase
	{
		/// <summary>
		/// Defaults to false, so the control starts outside printing mode until a binding or setter
		/// changes it.
		/// </summary>
		public static readonly DependencyProperty IsPrintingModeProperty = DependencyProperty.Register(nameof(IsPrintingMode), typeof(bool), typeof(PrintableEditor), new PropertyMetadata(false));
        public static readonly DependencyProperty TextEditStyleProperty = DependencyProperty.Register(nameof(TextEditStyle), typeof(Style), typeof(PrintableEditor));
		public static readonly DependencyProperty MarketProperty = DependencyProperty.Register(nameof(Market), typeof(Market), typeof(PrintableEditor));

		public PrintableEditor()
		{
			InitializeComponent();
		}

		public bool IsPrintingMode
		{
			get { return (bool)GetValue(IsPrintingModeProperty); }
			set { SetValue(IsPrintingModeProperty, value); }
		}
        public Style TextEditStyle
        {
            get { return (Style)GetValue(TextEditStyleProperty); }
            set { SetValue(TextEditStyleProperty, value); }
        }
		public Market Market
		{
			get { return (Market)GetValue(MarketProperty); }
			set { SetValue(MarketProperty, value); }
		}
	}
}
