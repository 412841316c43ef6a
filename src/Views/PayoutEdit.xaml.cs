using System.Windows;

namespace Views
{
    /// <summary>
    /// Interaction logic for PayoutEdit.xaml
    /// </summary>
    public sealed partial class ModalDialogWindow
        : ObservableViewBase
    {
        /// <summary>
        /// Only loads the XAML layout; no view model is set here.
        /// </summary>
        public ModalDialogWindow()
        {
            InitializeComponent();
        }
    }
}
