/*
 * Runs a license window: the user enters an authentication key, which is verified on a
 * BackgroundWorker and then installed through LicenseProxy back on the UI thread; license files
 * can also be loaded, saved and uninstalled. The view's LoadedEvent handler builds the timer,
 * proxy and worker and hooks the closing event, so the install, save and uninstall handlers rely
 * on it having run first. A DispatcherTimer repeatedly pushes ComputerID to the view.
 * IsStatusOperationRunning is the shared busy flag: the worker sets it through the UI thread, and
 * completion or closing clears it.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Utils;
using Microsoft.Win32;
using PortfolioManager.Utility;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.View.DesktopView.Base;

namespace PortfolioManager.Presenter.License
{
    public partial class InstallAuthenticatedLicensePresenter : PresenterBase<LicenseView>
    {
        private PropertyChangedLinks m_PropertyLinks;
        private DispatcherTimer m_DispatcherTimer;
        private BackgroundWorker m_BackgroundWorker;
        /// <summary>
        /// Both this and m_LicenseKeyExtension are built from the product name once the view has
        /// loaded; they stay empty until then.
        /// </summary>
        private string m_LicenseKeyFile = "";
        private string m_LicenseKeyExtension = "";
        private IParameterResolver m_WaitService;
        private LicenseProxy m_AuthenticatedLicenseProvider;
        private DisposableConnection m_InstalledAuthenticatedLicense;
        private bool m_AllowMultilineKeys = false;
        private string m_AuthenticationKeyText;
        private string m_LicenseStatusText;
        /// <summary>
        /// Backing field of IsStatusOperationRunning, which also drives the enabled state of the
        /// install button and the button panel.
        /// </summary>
        private bool m_IsAsyncOperationRunning = false;

        private ICommand m_InstallLicenseCommand;
        private ICommand m_LoadLicenseCommand;
        private ICommand m_SaveLicenseCommand;
        private ICommand m_UninstallLicenseCommand;
        private ICommand m_ClosingCommand;

        public LicenseProxy AuthenticatedLicenseProvider { get { return m_AuthenticatedLicenseProvider; } }
        public string ProductName { get { return AuthenticatedLicenseProvider.GetLicensedComponent().ProductName; } }

        public DisposableConnection InstalledAuthenticatedLicense
        {
            get { return m_InstalledAuthenticatedLicense; }
            set
            {
                SetProperty(ref m_InstalledAuthenticatedLicense, value, () => InstalledAuthenticatedLicense);
            }
        }

        public bool AllowMultilineKeys
        {
            get { return m_AllowMultilineKeys; }
            set
            {
                SetProperty(ref m_AllowMultilineKeys, value, () => AllowMultilineKeys);
            }
        }

        public string AuthenticationKeyText
        {
            get { return m_AuthenticationKeyText; }
            set
            {
                SetProperty(ref m_AuthenticationKeyText, value, () => AuthenticationKeyText);
            }
        }

        public string LicenseStatusText
        {
            get { return m_LicenseStatusText; }
            set
            {
                SetProperty(ref m_LicenseStatusText, value, () => LicenseStatusText);
            }
        }

        public bool IsStatusOperationRunning
        {
            get { return m_IsAsyncOperationRunning; }
            set
            {
                SetProperty(ref m_IsAsyncOperationRunning, value, () => IsStatusOperationRunning);
            }
        }

        /// <summary>
        /// Install needs an idle presenter and a key with at least one non-whitespace character, so
        /// an empty or all-blank key keeps the button disabled.
        /// </summary>
        public bool IsInstallButtonEnabled => (!IsStatusOperationRunning && !string.IsNullOrWhiteSpace(AuthenticationKeyText));
        public bool IsButtonPanelEnabled { get { return !IsStatusOperationRunning; } }
        /// <summary>
        /// Saving and uninstalling only make sense once a license is installed, so both buttons
        /// follow the same null check.
        /// </summary>
        public bool IsSaveButtonEnabled { get { return InstalledAuthenticatedLicense != null; } }
        public bool IsUninstallButtonEnabled { get { return InstalledAuthenticatedLicense != null; } }
        /// <summary>
        /// With no installed license this falls back to the proxy's identifier for the current
        /// machine; once one is installed, the license's own ComputerID is shown.
        /// </summary>
        public string ComputerID { get { return InstalledAuthenticatedLicense == null ? AuthenticatedLicenseProvider.GetIdentifier() : InstalledAuthenticatedLicense.ComputerID; } }

        public ICommand InstallLicenseCommand { get { return m_InstallLicenseCommand; } }
        public ICommand LoadLicenseCommand { get { return m_LoadLicenseCommand; } }
        public ICommand SaveLicenseCommand { get { return m_SaveLicenseCommand; } }
        public ICommand UninstallLicenseCommand { get { return m_UninstallLicenseCommand; } }

        public ICommand ClosingCommand { get { return m_ClosingCommand; } }

        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree)
        {
            base.InitializePropertyDependencyTree(propertyDependencyTree);
        }

        private void m_View_LoadedEvent()
        {
            // Fetched here so the worker's completion handler below can capture it and show the
            // restart notice.
            IParameterResolver waitService = this.GetService<IParameterResolver>();
            m_DispatcherTimer = new DispatcherTimer();
            m_DispatcherTimer.Tick += m_UpdateDisplayWindowTitleBarTimer_Tick;
            m_DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, Constants.UI.UpdatePerformanceWindowsTitleBarIntervalInMilliseconds);
            m_DispatcherTimer.Start();
            IsStatusOperationRunning = false;

            m_AuthenticatedLicenseProvider = new LicenseProxy();
            // Assigned to the field directly rather than through the setter, so no change
            // notification is raised at load.
            m_InstalledAuthenticatedLicense = AuthenticatedLicenseProvider.GetAuthenticatedLicense();

            // Replaces spaces with underscores and adds a suffix, e.g. a product name "My App"
            // gives "My_App_License"; the extension below is built the same way.
            m_LicenseKeyFile = AuthenticatedLicenseProvider.GetLicensedComponent().ProductName.Replace(" ", "_") + "_License";
            m_LicenseKeyExtension = AuthenticatedLicenseProvider.GetLicensedComponent().ProductName.Replace(" ", "_") + "_License";

            m_BackgroundWorker = new BackgroundWorker();
            m_BackgroundWorker.WorkerReportsProgress = true;

            // DoWork runs on a pool thread, so the busy flag is set through the UI thread. The
            // verification result becomes args.Result for the completion handler, and its error
            // text is not used.
            m_BackgroundWorker.DoWork += delegate (object sender, DoWorkEventArgs args)
            {
                InvokeOnUIThread(() => IsStatusOperationRunning = true);
                // Holds the worker for one second before verification starts.
                System.Threading.Thread.Sleep(1000);

                args.Result = AuthenticatedLicenseProvider.VerifyLicenseKey(this.AuthenticationKeyText, out string error);
            };

            // BackgroundWorker raises this on the thread that called RunWorkerAsync, which is the
            // UI thread here, so properties can be set and message boxes shown directly.
            m_BackgroundWorker.RunWorkerCompleted += delegate (object sender, RunWorkerCompletedEventArgs args)
            {
                ILicenseKey licenseKey = (ILicenseKey) args.Result;

                // A key that verifies as a valid license is installed; any other result falls
                // through to a second check that tells the two failure messages apart.
                if (licenseKey != null && licenseKey.ValidLicense)
                {
                    DisposableConnection authenticatedLicense = AuthenticatedLicenseProvider.InstallAuthenticatedLicense(AuthenticationKeyText, out string error);
                    if(authenticatedLicense != null)
                    {
                        InstalledAuthenticatedLicense = authenticatedLicense;
                        LicenseStatusText = "Application is Licensed: " + licenseKey.LicensePurchasedTo;
                        waitService.ShowWaitIndicator("License Installed", "Please restart.", null);
                    }
                    else
                    { 
                        MessageBox.Show("Error occurred installing license. Please contact support.\n" + error);
                        LicenseStatusText = "Error occurred installing license. Please contact support. " + error;
                    }
                }
                else
                {
                    // A non-null result here means the key itself is recognised but did not verify
                    // as a valid license, which the message reports as a license for another
                    // computer.
                    DisposableConnection authenticatedLicense = AuthenticatedLicenseProvider.IsAuthenticationKeyValid(AuthenticationKeyText, out string error);
                    if (authenticatedLicense != null)
                    {
                        MessageBox.Show("Error occurred verifying license. The license is not for this computer.\n" + error);
                        LicenseStatusText = "Error occurred verifying license. The license is not for this computer. " + error;
                    }
                    else
                    {
                        MessageBox.Show("Error occurred verifying license. Please contact support.\n" + error);
                        LicenseStatusText = "Error occurred verifying license. Please contact support. " + error;
                    }
                }

                // Runs on every path, so the busy flag is cleared and the key box emptied whether
                // or not installation succeeded; the empty key disables Install again.
                IsStatusOperationRunning = false;
                AuthenticationKeyText = String.Empty;
            };

            this.m_View.ClosingEvent += m_View_ClosingEvent;

            // Unsubscribing makes this setup run only once, even if the view raises LoadedEvent
            // again.
            m_View.LoadedEvent -= m_View_LoadedEvent;
        }

        private void m_UpdateDisplayWindowTitleBarTimer_Tick(object sender, EventArgs e)
        {
            // The cast yields null if the view is not a LicenseView, and the null-conditional call
            // then skips the update.
            LicenseView view = this.GetView() as LicenseView;
            view?.DisplayComputerID(ComputerID);
        }

        /// <summary>
        /// Stops the timer and disposes the worker; the CancelEventArgs is left untouched, so
        /// closing always proceeds.
        /// </summary>
        private void m_View_ClosingEvent(CancelEventArgs e)
        {
            IsStatusOperationRunning = false;
            m_DispatcherTimer.Stop();
            m_BackgroundWorker.Dispose();
        }

        private void m_InstallLicense()
        {
            // BackgroundWorker throws InvalidOperationException if it is already busy; the busy
            // flag that disables Install is only set once DoWork has posted it to the UI thread.
            m_BackgroundWorker.RunWorkerAsync();
        }

        private void m_LoadLicense()
        {
            ILicenseCommand licenseCommand = this.GetService<ILicenseCommand>();
            // A null or empty name, such as from a cancelled file prompt, skips loading entirely.
            string fileName = licenseCommand.LoadLicenseFile(m_LicenseKeyFile, m_LicenseKeyExtension);

            if (!string.IsNullOrEmpty(fileName))
            {
                // Load license file
                try
                {
                    int CommandType = (int)ELicenseCommand.LoadLicense;
                    ReturnMessage ret = this.SendCommand(CommandType, fileName);

                    // Only NoError refreshes the bound properties and CommandError shows its
                    // message; any other return type is ignored without feedback.
                    if (ret.Type == EReturnMessage.NoError)
                    {
                        this.UpdateProperties();
                    }
                    else if (ret.Type == EReturnMessage.CommandError)
                    {
                        MessageBox.Show(ret.Message);
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from sending the command are reported to the user rather than
                    // propagated.
                    MessageBox.Show(e.Message);
                }
            }
        }
        private void m_SaveLicense()
        {
            // The filter only matches files ending in the product-based suffix plus ".dat", e.g.
            // "*My_App_License.dat", and the suggested name is the bare base name.
            SaveFileDialog fileDialog = new SaveFileDialog()
            {
                Title = "Save License Key",
                CheckPathExists = true,
                DefaultExt = ".dat",
                FileName = m_LicenseKeyFile,
                InitialDirectory = Constants.Install.LicenseKeysDirectory,
                Filter = "Data Documents|*" + m_LicenseKeyExtension + ".dat"
            };

            // ShowDialog returns a nullable bool, so comparing with true treats both false and
            // null as a cancelled dialog.
            if (fileDialog.ShowDialog() == true)
            {
                // Save license file
                try
                {
                    // The current license record is taken from the proxy and passed with the
                    // chosen path; nothing is refreshed afterwards because the installed license
                    // does not change.
                    LicenseRecord licenseRecord = AuthenticatedLicenseProvider.GetLicenseRecord();

                    int CommandType = (int)ELicenseCommand.SaveLicense;
                    ReturnMessage ret = this.SendCommand(CommandType, fileDialog.FileName, licenseRecord);

                    if (ret.Type == EReturnMessage.CommandError)
                    {
                        MessageBox.Show(ret.Message);
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }

        }
        private void m_UninstallLicense()
        {
            // Nothing is removed unless the user answers Yes.
            var result = MessageBox.Show("This operation will delete your application software license.\nIf you do not activate a new license your application will run in demo mode.\n\nDo you wish to continue?",
                    "Confirm license deletion", MessageBoxButton.YesNo);

            if (result == MessageBoxResult.Yes)
            {
                AuthenticatedLicenseProvider.UninstallAuthenticatedLicense();
                // Going through the setter notifies the view, and the null value disables Save and
                // Uninstall and switches ComputerID back to the machine identifier.
                InstalledAuthenticatedLicense = null;
                LicenseStatusText = "License successfully uninstalled. Please restart.";
                AuthenticationKeyText = "";
                // Fetched at this point rather than reused from the load handler, whose local copy
                // is only captured by the worker's completion handler.
                IParameterResolver waitService = this.GetService<IParameterResolver>();
                waitService.ShowWaitIndicator("License Uninstalled", "Please restart.", null);
            }
        }
    }
}
