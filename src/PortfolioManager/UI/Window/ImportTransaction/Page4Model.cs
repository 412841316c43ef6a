/*
 * Tracks one selected item of any type for an import page; it is null until set, and every change
 * goes through SetProperty.
 */
using PortfolioManager.Util.Binding;

namespace PortfolioManager.UI.Window.ImportTransaction {
    public class Page4Model : SimpleBindableObject {
        private object selectedItem;

        public object SelectedItem {
            get {
                return this.selectedItem;
            }

            set {
                this.SetProperty(ref this.selectedItem, value, () => SelectedItem);
            }
        }
    }
}
