/*
 * Code-behind that only loads the markup of this view.
 */
namespace Views
{
    public sealed partial class SimpleComponentWindow : ObservableViewBase
    {
        public SimpleComponentWindow()
        {
            this.InitializeComponent();
        }
    }
}
