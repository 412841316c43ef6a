/*
 * Code-behind for a message view; the constructor only loads its XAML.
 */
using MVVMFramework.MVVMTemplates;

namespace Views
{
    public sealed partial class MessageView : ObservableViewBase
    {
        public MessageView()
        {
            InitializeComponent();
        }
    }
}
