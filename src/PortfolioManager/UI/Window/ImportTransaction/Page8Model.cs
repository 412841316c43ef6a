/*
 * Keeps one bindable selection, typed as object so any item kind fits; it starts null.
 */
using PortfolioManager.Util.Binding;

namespace PortfolioManager.UI.Window.ImportTransaction
{
    public class Page8Model: SimpleBindableObject
    {
        private object selectedItem;
        public object SelectedItem
        {
            get => selectedItem;
            set => SetProperty(ref selectedItem, value, () => SelectedItem);
        }
    }
}
