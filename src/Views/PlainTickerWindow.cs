/*
 * A window that only loads its markup layout and adds no behaviour of its own.
 */
namespace Views
{
    public sealed partial class PlainTickerWindow : ObservableViewBase
    {
        public PlainTickerWindow()
        {
            InitializeComponent();
        }
    }
}
