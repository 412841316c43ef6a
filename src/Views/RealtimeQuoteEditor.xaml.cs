/*
 * Control that holds help tooltip data in a dependency property so that markup can bind to it.
 */
namespace Views {
	using System.Windows;

	public sealed partial class HelpTooltipControl: ObservableViewBase {

		public HelpTooltipControl() => this.InitializeComponent();

		/// <summary>
		/// Registered without metadata, so no callback runs when the value changes.
		/// </summary>
		public static readonly DependencyProperty HelpToolTipDataProperty = DependencyProperty.Register("HelpToolTipData", typeof(HelpInfo), typeof(HelpTooltipControl));

		public HelpInfo HelpToolTipData {
			get => (HelpInfo)this.GetValue(HelpTooltipControl.HelpToolTipDataProperty);
			set => this.SetValue(HelpTooltipControl.HelpToolTipDataProperty, value);
		}
	}
}
