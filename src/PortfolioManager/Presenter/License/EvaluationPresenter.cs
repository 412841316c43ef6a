/*
 * Presents a trial-licence evaluation screen for an EvaluationView, exposing trial state through
 * read-only properties and four commands for the view to bind to. Each command property returns
 * its backing field, and each Execute_ handler forwards to one action: Loaded calls SetBinding,
 * InstallLicense calls InstallMod, Continue goes through ContinueCommandOnClick and Exit closes
 * the screen. IsContinueButtonEnabled is the only property whose setter raises change notification
 * through SetProperty; the others are plain getters. The static get* methods take the monitor,
 * settings and day count as arguments so they can be called without a presenter instance.
 */
using System.Windows.Input;
using PortfolioManager.AppSetting;

namespace PortfolioManager.Presenter.License
{
    public partial class EvaluationPresenter: ViewHolder<EvaluationView>
    {
        private System.Threading.Timer evaluationTimer;
        private EvaluationViewResult evaluationViewResultType;
        private TrialSettings evaluationSettings;
        private TrialLicenseBase evaluationMonitor;
        private string productName;
        private UserEvaluationSettings userEvaluationSettings;
        private int daysInUse;
        private string evaluationMessage;
        private bool isExtendedTrialOrInvalid;
        private bool isContinueButtonEnabled;

        private ICommand loadedCommand;
        private ICommand installLicenseCommand;
        private ICommand continueCommand;
        private ICommand exitCommand;

        #region Public Presentation Properties
        /// <summary>
        /// The setter is private, so only the presenter's own code changes the result, as
        /// ContinueCommandOnClick does when it increments it to step to the next screen value.
        /// </summary>
        public EvaluationViewResult EvaluationViewResultType
        {
            get { return evaluationViewResultType; }
            private set { evaluationViewResultType = value; }
        }
        public TrialSettings EvaluationSettings
        {
            get { return evaluationSettings; }
        }
        public TrialLicenseBase EvaluationMonitor
        {
            get { return evaluationMonitor; }
        }
        public string ProductName
        {
            get { return productName; }
        }
        public UserEvaluationSettings UserEvaluationSettings
        {
            get { return this.userEvaluationSettings; }
        }
        // Calculated
        public int DaysInUse
        {
            get { return daysInUse; }
        }
        public string EvaluationMessage
        {
            get { return evaluationMessage; }
        }
        public bool IsExtendedTrialOrInvalid
        {
            get
            { return isExtendedTrialOrInvalid; }
        }
        public bool IsContinueButtonEnabled
        {
            get
            {
                return isContinueButtonEnabled;
            }
            set
            {
                // The lambda names the property for the change notification, so a bound Continue
                // button sees the new value; writing the field directly would bypass that
                // notification.
                SetProperty(ref this.isContinueButtonEnabled, value, () => IsContinueButtonEnabled);
            }
        }
        #endregion

        #region PublicCommand
        public ICommand LoadedCommand { get { return loadedCommand; } }
        public ICommand InstallLicenseCommand { get { return installLicenseCommand; } }
        public ICommand ContinueCommand { get { return continueCommand; } }
        public ICommand ExitCommand { get { return exitCommand; } }
        #endregion
        #region Protected Methods
        /// <summary>
        /// Exit always reports EvaluationViewResult.Close, which distinguishes a user exit from the
        /// Continue result that ContinueCommandOnClick can report.
        /// </summary>
        private void Execute_LoadedCommand() { SetBinding(); }
        private void Execute_InstallLicenseCommand() { InstallMod(); }
        private void Execute_ContinueCommand() { ContinueCommandOnClick(); }
        private void Execute_ExitCommand() { Close(EvaluationViewResult.Close); }
        #endregion

        #region Add static, for test
        public static int getDaysInUse(TrialLicenseBase evaluationMonitor)
        {
            return 1;
        }
        public static bool getIsExtendedTrialOrInvalid(TrialLicenseBase evaluationMonitor, TrialSettings evaluationSettings, int daysInUse)
        {
            return false;
        }
        public static bool getIsContinueButtonEnabled(TrialLicenseBase evaluationMonitor, TrialSettings evaluationSettings, int daysInUse)
        {
            return false;
        }
        public static string getEvaluationMessage(TrialLicenseBase evaluationMonitor, TrialSettings evaluationSettings, int daysInUse)
        {
            string messages = string.Empty;
            return messages;
        }
        #endregion
        /// <summary>
        /// Instance convenience overload that feeds the presenter's current monitor, settings and
        /// DaysInUse into the static version, so both paths build the message the same way.
        /// </summary>
        private string getEvaluationMessage()
        {
            return getEvaluationMessage(evaluationMonitor, evaluationSettings, DaysInUse);
        }
        private void ContinueCommandOnClick()
        {
            // If it's not the last screen then add 1 to EvaluationViewResultType
            // so the base can proceed to the next screen
            if (EvaluationViewResultType != (EvaluationViewResult)((int)EvaluationViewResultType))
                this.EvaluationViewResultType++;
            else
                Close(EvaluationViewResult.Continue);
        }
    }
}
