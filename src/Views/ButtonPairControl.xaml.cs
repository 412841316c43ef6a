/*
 * Code-behind that only loads the control's XAML-defined content.
 */
namespace Views
{
    public sealed partial class ButtonPairControl : ObservableViewBase
    {
        public ButtonPairControl()
        {
            InitializeComponent();
        }
    }
}
