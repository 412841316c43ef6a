using System.ComponentModel;
using GalaSoft.MvvmLight.CommandWpf;

namespace PortfolioManager.Presenter.License
{
    /// <summary>
    /// The licence window's presenter is made with its window and the window's wait indicator; the
    /// rest of its state is built when the window has loaded.
    /// </summary>
    public partial class InstallAuthenticatedLicensePresenter
    {
        public InstallAuthenticatedLicensePresenter(LicenseView view, IParameterResolver waitService)
            : base(view, waitService)
        {
            m_WaitService = waitService;
            m_InstallLicenseCommand = new RelayCommand(m_InstallLicense, () => IsInstallButtonEnabled);
            m_LoadLicenseCommand = new RelayCommand(m_LoadLicense, () => IsButtonPanelEnabled);
            m_SaveLicenseCommand = new RelayCommand(m_SaveLicense, () => IsSaveButtonEnabled);
            m_UninstallLicenseCommand = new RelayCommand(m_UninstallLicense, () => IsUninstallButtonEnabled);
            // Closing before the window has loaded has nothing to stop.
            m_ClosingCommand = new RelayCommand<CancelEventArgs>(m_View_ClosingEvent, e => m_DispatcherTimer != null);
            m_View.LoadedEvent += m_View_LoadedEvent;
        }
    }
}
