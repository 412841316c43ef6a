/*
 * Code-behind for a component host view that only loads its XAML.
 */
namespace Views
{
    public sealed partial class ComponentHost : ObservableViewBase
    {
        public ComponentHost()
        {
            InitializeComponent();
        }
    }
}
