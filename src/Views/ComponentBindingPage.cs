/*
 * Code-behind for a page based on ObservableViewBase; it only loads its markup.
 */
namespace Views {
	public sealed partial class ComponentBindingPage: ObservableViewBase {
		public ComponentBindingPage() => this.InitializeComponent();
	}
}
