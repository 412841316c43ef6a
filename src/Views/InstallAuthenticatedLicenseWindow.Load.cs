using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using PortfolioManager.Presenter.License;
using PortfolioManager.View.DesktopView.Base;

namespace Views
{
    /// <summary>
    /// The licence window as its presenter sees it: it says when it has loaded and when it closes,
    /// shows the computer's identifier, chooses licence key files and loads or saves them through
    /// the licence provider, which installs nothing here (the licence checks stay refused).
    /// </summary>
    public sealed partial class InstallAuthenticatedLicenseWindow : LicenseView, ILicenseCommand
    {
        private LicenseProxy licenseProvider;
        private DisposableConnection installedLicense;
        private LicenseWindowSite viewSite;

        public event Action LoadedEvent;

        public event Action<CancelEventArgs> ClosingEvent;

        private LicenseWindowSite ViewSite => viewSite;

        /// <summary>
        /// The window has no XAML of its own: it is its presenter's data context, and it passes its
        /// loaded and closing events on to it.
        /// </summary>
        private void Load(LicenseProxy application, IParameterResolver dialog, DisposableConnection fileHistoryTracker)
        {
            licenseProvider = application;
            installedLicense = fileHistoryTracker;
            viewSite = new LicenseWindowSite(this);
            presenter = new InstallAuthenticatedLicensePresenter(this, dialog);
            DataContext = presenter;
            Loaded += (sender, e) => LoadedEvent?.Invoke();
            Closing += (sender, e) => ClosingEvent?.Invoke(e);
        }

        public void DisplayComputerID(string computerId)
        {
            Title = computerId;
        }

        /// <summary>
        /// The label is the trimmed text; false when nothing is left.
        /// </summary>
        public bool TryParseLabel(string text, out string label)
        {
            label = text?.Trim();
            return !string.IsNullOrEmpty(label);
        }

        public string LoadLicenseFile(string fileName, string extension)
        {
            var fileDialog = new OpenFileDialog
            {
                CheckFileExists = true,
                FileName = fileName,
                Filter = "*" + extension + ".dat|*" + extension + ".dat",
            };
            return fileDialog.ShowDialog(this) == true ? fileDialog.FileName : null;
        }

        /// <summary>
        /// Loading hands the file's key to the licence provider to install; saving writes the
        /// installed licence's key. With nothing installed, both answer with an error.
        /// </summary>
        public ReturnMessage Receive(int commandType, object[] arguments)
        {
            string fileName = arguments.Length > 0 ? arguments[0] as string : null;
            switch ((ELicenseCommand)commandType)
            {
                case ELicenseCommand.LoadLicense:
                {
                    LicenseProxy provider = licenseProvider ?? presenter.AuthenticatedLicenseProvider;
                    DisposableConnection license = provider.InstallAuthenticatedLicense(File.ReadAllText(fileName).Trim(), out string error);
                    if (license == null)
                    {
                        return new ReturnMessage(EReturnMessage.CommandError, error);
                    }
                    installedLicense = license;
                    return new ReturnMessage(EReturnMessage.NoError, null);
                }
                case ELicenseCommand.SaveLicense:
                {
                    LicenseRecord record = arguments.Length > 1 ? arguments[1] as LicenseRecord : null;
                    if (record == null)
                    {
                        return new ReturnMessage(EReturnMessage.CommandError, nameof(LicenseRecord));
                    }
                    File.WriteAllText(fileName, record.LicenseKey);
                    return new ReturnMessage(EReturnMessage.NoError, null);
                }
                default:
                    return new ReturnMessage(EReturnMessage.CommandError, commandType.ToString());
            }
        }

        /// <summary>
        /// What the window offers its own code: a file chooser and an error message.
        /// </summary>
        private sealed class LicenseWindowSite
        {
            public LicenseWindowSite(Window window)
            {
                Services = new SiteServices(new DisplayService(window));
            }

            public SiteServices Services { get; }
        }

        private sealed class SiteServices
        {
            public SiteServices(DisplayService display)
            {
                Display = display;
            }

            public DisplayService Display { get; }
        }

        private sealed class DisplayService
        {
            private readonly Window owner;

            public DisplayService(Window owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// True when a file was chosen; path then holds it, else the path it started from.
            /// </summary>
            public bool BrowseFile(string startPath, out string path)
            {
                var fileDialog = new OpenFileDialog { CheckFileExists = true, FileName = startPath };
                bool chosen = fileDialog.ShowDialog(owner) == true;
                path = chosen ? fileDialog.FileName : startPath;
                return chosen;
            }

            public void ShowError(string message)
            {
                MessageBox.Show(owner, message, owner.Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
