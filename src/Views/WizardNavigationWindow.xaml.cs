/*
 * Wizard navigation window whose constructor only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Views
{
	public sealed partial class WizardNavigationWindow : ObservableViewBase
	{
		public WizardNavigationWindow()
		{
			this.InitializeComponent();
		}
	}
}
