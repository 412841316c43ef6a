using System.Windows;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.AppSetting;

namespace PortfolioManager.Presenter.License
{
    /// <summary>
    /// The trial screen's life: what it is shown with, what it shows when loaded, and how it
    /// closes. The trial's state (its start, its days) comes from the hidden trial code through
    /// the monitor; nothing here makes or extends a trial.
    /// </summary>
    public partial class EvaluationPresenter
    {
        public EvaluationPresenter(EvaluationView view, TrialLicenseBase evaluationMonitor, TrialSettings evaluationSettings, string productName, UserEvaluationSettings userEvaluationSettings)
            : base(view)
        {
            this.evaluationMonitor = evaluationMonitor;
            this.evaluationSettings = evaluationSettings;
            this.productName = productName;
            this.userEvaluationSettings = userEvaluationSettings;
            this.evaluationViewResultType = EvaluationViewResult.None;

            this.loadedCommand = new RelayCommand(Execute_LoadedCommand);
            this.installLicenseCommand = new RelayCommand(Execute_InstallLicenseCommand);
            this.continueCommand = new RelayCommand(Execute_ContinueCommand);
            this.exitCommand = new RelayCommand(Execute_ExitCommand);
        }

        /// <summary>
        /// Reads the days in use and what they allow once the screen has loaded.
        /// </summary>
        private void SetBinding()
        {
            this.daysInUse = getDaysInUse(evaluationMonitor);
            this.isExtendedTrialOrInvalid = getIsExtendedTrialOrInvalid(evaluationMonitor, evaluationSettings, daysInUse);
            this.evaluationMessage = getEvaluationMessage();
            IsContinueButtonEnabled = getIsContinueButtonEnabled(evaluationMonitor, evaluationSettings, daysInUse);
            RaisePropertyChanged(nameof(DaysInUse));
            RaisePropertyChanged(nameof(IsExtendedTrialOrInvalid));
            RaisePropertyChanged(nameof(EvaluationMessage));
        }

        /// <summary>
        /// Opens the licence window on the trial screen, through the licence attachment (hidden
        /// licence code).
        /// </summary>
        private void InstallMod()
        {
            if (View is Window window)
            {
                new WindowAttachment(DataSessionManager.GetInstance()).Attach(window);
            }
        }

        /// <summary>
        /// Records how the screen was left and closes it.
        /// </summary>
        private void Close(EvaluationViewResult result)
        {
            EvaluationViewResultType = result;
            evaluationTimer?.Dispose();
            evaluationTimer = null;
            View.Refresh();
        }
    }
}
