/*
 * Code-behind view that only loads its markup through InitializeComponent.
 */
namespace Views
{
    public sealed partial class ActionButtonsView : ObservableViewBase
    {
        public ActionButtonsView()
        {
            InitializeComponent();
        }
    }
}
