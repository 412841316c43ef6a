/*
 * License-installation window whose constructor passes its three arguments to Load and which, as a
 * string parser, lets the user browse for a license file.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using PortfolioManager.Presenter.License;
using System.IO;
using PortfolioManager.Presenter;

namespace Views {
    /// <summary>
    /// Interaction logic for InstallAuthenticatedLicenseView.xaml
    /// </summary>
    [ViewName("InstallAuthenticatedLicense")]
    public sealed partial class InstallAuthenticatedLicenseWindow : LoggedDxWindow, IStringParser, IView {

        private InstallAuthenticatedLicensePresenter presenter;

        public InstallAuthenticatedLicenseWindow(LicenseProxy application, IParameterResolver dialog, DisposableConnection fileHistoryTracker) {
            Load(application, dialog, fileHistoryTracker);
        }

        /// <summary>
        /// Gives true only when a file is picked and the script sits in its folder, as with a.lic
        /// in one folder needing TransferLicenseTool.py beside it; a cancelled browse gives false
        /// silently, while a missing script shows an error and gives false, and toolLicensePath
        /// keeps the browsed value either way.
        /// </summary>
        public bool TryParseName(string licensePath, out string toolLicensePath) {
            var success = ViewSite.Services.Display.BrowseFile(licensePath, out toolLicensePath);
            if (success) {
                var transferLicenseScript = Path.Combine(Path.GetDirectoryName(toolLicensePath), "TransferLicenseTool.py");
                var fileDoesNotExist = !File.Exists(transferLicenseScript);
                if (fileDoesNotExist) {
                    ViewSite.Services.Display.ShowError($"Please make sure that {transferLicenseScript} is in the same folder with the {Path.GetFileName(toolLicensePath)} and try again");
                } else {
                    return true;
                }
            }
            return false;
        }

        public InstallAuthenticatedLicensePresenter GetPresenter() {
            return presenter;
        }

        Dispatcher IView.Dispatcher => Dispatcher;
    }
}
