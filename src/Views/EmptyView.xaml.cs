/*
 * Defines a view class whose only code loads its XAML-defined component.
 */
namespace Views
{
    public sealed partial class EmptyView : ObservableViewBase
    {
        public EmptyView()
        {
            this.InitializeComponent();
        }
    }
}
