using System.Windows;

namespace Views
{
    /// <summary>
    /// Asks for one line of text (a template name, a quantity): Input holds it after OK;
    /// CancelClicked tells a cancelled or closed dialog.
    /// </summary>
    public sealed partial class InputBoxWindow : LoggedDxWindow
    {
        public InputBoxWindow(string prompt, string title)
        {
            InitializeComponent();
            Title = title;
            promptText.Text = prompt;
            CancelClicked = true;
        }

        public string Input => inputBox.Text;

        public bool CancelClicked { get; private set; }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            CancelClicked = false;
            DialogResult = true;
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            CancelClicked = true;
            DialogResult = false;
        }
    }
}
