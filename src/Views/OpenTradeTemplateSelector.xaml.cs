/*
 * A control that holds an OpenForexTrade in a dependency property whose change callback is the
 * base OnTradeChanged. TradeBase exposes the same value as its base type. The property dependency
 * tree records that TradeBase follows OpenForexTrade, so both share one source.
 */
using System.ComponentModel;
using System.Windows;
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;

namespace Views
{
	public sealed partial class OpenTradeTemplateSelector : ObservableViewBase, ITradeSource, INotifyPropertyChanged
	{
		public static readonly DependencyProperty OpenForexTradeProperty =
			DependencyProperty.Register (nameof(OpenForexTrade), typeof (OpenForexTrade),
				            typeof (OpenTradeTemplateSelector),
				            new FrameworkPropertyMetadata (
				            ObservableViewBase.OnTradeChanged));

		public OpenTradeTemplateSelector ()
		{
			InitializeComponent ();
		}

		public override void InitializePropertyDependencyTree (PropertyDependencyTree<string, string> mergedMap)
		{
			// The base entries are merged first, and this control's dependency is then added to
			// the same map.
			base.InitializePropertyDependencyTree (mergedMap);
			this.PropertyChangeDependsOn<TradeBase, OpenForexTrade> (mergedMap, () => TradeBase, () => OpenForexTrade);
		}

		public OpenForexTrade OpenForexTrade
		{
			get { return (OpenForexTrade) GetValue (OpenForexTradeProperty); }
			set { SetValue (OpenForexTradeProperty, value); }
		}

		/// <summary>
		/// TradeBase has no storage of its own, so it is null until OpenForexTrade is set, because
		/// the property metadata gives no default.
		/// </summary>
		public TradeBase TradeBase => OpenForexTrade;
	}
}
