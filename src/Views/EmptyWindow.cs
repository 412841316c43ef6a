/*
 * Window whose code only loads its XAML through InitializeComponent.
 */
#nullable enable

namespace Views {

	public sealed partial class EmptyWindow : ObservableViewBase {

		public EmptyWindow() {
			InitializeComponent();
		}
	}
}
