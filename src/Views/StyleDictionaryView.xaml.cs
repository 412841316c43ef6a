/*
 * Code-behind for a view that only loads its XAML.
 */
namespace Views
{
    public sealed partial class StyleDictionaryView : ObservableViewBase
    {
        public StyleDictionaryView()
        {
            InitializeComponent();
        }
    }
}
