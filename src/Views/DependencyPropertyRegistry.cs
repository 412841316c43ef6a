/*
 * Each instance of this subclass gets one BindingPreserver, built once in the static constructor
 * with the ticker objects property and the selected-ticker property.
 */
using System.Windows;

namespace Views
{
	public sealed class DependencyPropertyRegistry : TickerLookUpView
	{
		private static readonly BindingPreserver bindingPreserver;

		static DependencyPropertyRegistry ()
		{
			bindingPreserver = new BindingPreserver (typeof (DependencyPropertyRegistry),
				TickerLookUpView.TickerBaseObjectsProperty,
				new DependencyProperty[] { TickerLookUpView.SelectedTickerBaseObjectProperty });
		}
	}
}
