/*
 * Code-behind for a window based on LoggedDxWindow; it only loads its markup.
 */
namespace Views {
    public sealed partial class DelegateBindingPage: LoggedDxWindow {
        public DelegateBindingPage() => this.InitializeComponent();
    }
}
