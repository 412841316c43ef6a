/*
 * Empty view whose constructor only loads its XAML-defined content.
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
