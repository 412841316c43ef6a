/*
 * Lets the user choose a session file. SelectedFilePath is a dependency property that binds
 * two-way by default. The Browse button opens a Windows Forms file dialog and writes the chosen
 * file back into that property, which pushes it to the bound source.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Views
{
    public sealed partial class OpenSessionWindow : ObservableViewBase
    {
        public static readonly DependencyProperty SelectedFilePathProperty = DependencyProperty.Register("SelectedFilePath", typeof(string), typeof(OpenSessionWindow), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public string SelectedFilePath
        {
            get
            {
                return (string)GetValue(SelectedFilePathProperty);
            }
            set
            {
                SetValue(SelectedFilePathProperty, value);
            }
        }

        public OpenSessionWindow()
        {
            InitializeComponent();
        }

        private void OnBrowseFilesClicked(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // The dialog starts in the current file's folder only when ValidatePath returns no
            // value and the file exists; otherwise the dialog uses its own default folder.
            if (!PathUtil.ValidatePath(SelectedFilePath).HasValue() && System.IO.File.Exists(SelectedFilePath))
            {
                openFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(SelectedFilePath);
            }

            // Closing or cancelling the dialog leaves SelectedFilePath unchanged.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                SelectedFilePath = openFileDialog.FileName;
            }
        }
    }
}
