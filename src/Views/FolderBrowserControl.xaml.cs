namespace Views
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;

    #line hidden

    public sealed class DirectoryPickerControl : ObservableViewBase, System.Windows.Markup.IComponentConnector
    {
        internal System.Windows.Controls.Button browseButton;
        private bool contentLoaded;

        public DirectoryPickerControl()
        {
            this.InitializeComponent();
        }
        public static readonly DependencyProperty SelectedDirectoryPathProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467585716),
            typeof(string), typeof(DirectoryPickerControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public string SelectedDirectoryPath
        {
            get
            {
                return (string)this.GetValue(DirectoryPickerControl.SelectedDirectoryPathProperty);
            }
            set
            {
                this.SetValue(DirectoryPickerControl.SelectedDirectoryPathProperty, value);
            }
        }

        #region Events

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            var folderBrowserDialog = new FolderBrowserDialog();

            if (!PathUtil.ValidatePath(this.SelectedDirectoryPath).HasValue())
            {
                if (System.IO.Directory.Exists(this.SelectedDirectoryPath))
                {
                    folderBrowserDialog.SelectedPath = this.SelectedDirectoryPath;
                }
            }

            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.SelectedDirectoryPath = folderBrowserDialog.SelectedPath;
            }
        }

        #endregion

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceStrings.Lookup(-467585688), System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.browseButton = ((System.Windows.Controls.Button)(target));
                    this.browseButton.Click += new System.Windows.RoutedEventHandler(this.BrowseButton_Click);
                    return;

                default:
                    this.contentLoaded = true;
                    return;
            }
        }
    }
}
