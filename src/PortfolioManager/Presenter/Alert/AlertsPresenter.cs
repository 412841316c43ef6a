using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

namespace PortfolioManager.Presenter.Alert
{
    /// <summary>
    /// Presenter for the alert list screen: add, edit, delete, switch on or off, parameters, and
    /// file import and export of the selected alert.
    /// </summary>
    public class AlertsPresenter : PortfolioViewModelBase<IAlertObserver>
    {
        private AlertObject selectedAlertObject;

        #region Construct

        public AlertsPresenter(IAlertObserver view, UserSession portfolioManagerState) : base(view, portfolioManagerState, false, true)
        {
            NewAlertCommand = new RelayCommand(() =>
            {
                IObjectSet<AlertObject> alertView = Session.GetAlertManager().GetAlertCollection();
                View.OnAlertsAdded(PortfolioManagerState, alertView);
                Session.GetSession().Refresh();
            });
            EditAlertCommand = new RelayCommand(EditAlert);
            DeleteAlertCommand = new RelayCommand(() =>
            {
                // Deletion needs a valid selection and then an explicit confirmation; either one
                // failing returns with no change and no token.
                if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedAlertObject))
                {
                    if (EntityValidator.ConfirmAction(View.GetMessageDialogService()))
                    {
                        AlertManager.CreateAlertSource(Session.UserObject, Session.GetAlertManager().GetAlertObjects());
                        Session.GetAlertManager().GetAlertObjects().Add(SelectedAlertObject);
                        Session.GetSession().Refresh();
                    }
                }
            });
            // Switching an alert on or off is modelled as adding or removing the current user on
            // that alert, not as a flag on the alert itself.
            ActivateAlertCommand = new RelayCommand(() =>
            {
                if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedAlertObject))
                {
                    Session.GetAlertManager().AddUser(SelectedAlertObject, Session.UserObject);
                    Session.GetSession().Refresh();
                }
            });
            DeactivateAlertCommand = new RelayCommand(() =>
            {
                if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedAlertObject))
                {
                    Session.GetAlertManager().RemoveUser(SelectedAlertObject, Session.UserObject);
                    Session.GetSession().Refresh();
                }
            });
            SetupParametersCommand = new RelayCommand(() =>
            {
                if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedAlertObject))
                {
                    View.OnAlertDeleted(PortfolioManagerState, SelectedAlertObject);
                }
            });
            ImportAlertCommand = new RelayCommand(() =>
            {
                // Does nothing when the view yields no file name, for example when the file dialog
                // is dismissed.
                if (View.TryParseValue(ResourceStrings.Lookup(-467471088), out string filename))
                {
                    // The whole file is read at once; I/O exceptions are not caught here and reach
                    // the command's caller.
                    string text = File.ReadAllText(filename);
                    // Errors are shown only when HasErrors is set; validation results go to the
                    // view only when the sequence is non-empty, so an empty result shows nothing.
                    SerializationHelper.ImportAlert(PortfolioManagerState.GetUserId(), text).Match(ShowErrors, validationObjectValues =>
                    {
                        if (validationObjectValues.Any())
                        {
                            View.ProcessItems(validationObjectValues);
                        }
                    });
                    // Reset runs after every import attempt, whether or not it failed, so the
                    // manager reloads whatever the import left stored.
                    Session.GetAlertManager().Refresh();
                }
            });
            ExportAlertCommand = new RelayCommand(() =>
            {
                if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedAlertObject))
                {
                    // Serialization happens before the save prompt, so the JSON is produced even
                    // if the user then cancels.
                    string json = SerializationHelper.ExportAlert(Session, SelectedAlertObject);
                    // The suggested file name is the alert's name plus a fixed resource suffix;
                    // the user can change it in the prompt.
                    string fileNameText = SelectedAlertObject.Name + ResourceStrings.Lookup(-467471044);
                    if (View.TryParseField(ResourceStrings.Lookup(-467473725), fileNameText, out string filename))
                    {
                        File.WriteAllText(filename, json);
                    }
                }
            });
        }

        #endregion

        #region Public Properties

        public ICommand NewAlertCommand { get; }
        
        public ICommand EditAlertCommand { get; }
        
        public ICommand DeleteAlertCommand { get; }

        public ICommand ActivateAlertCommand { get; }

        public ICommand DeactivateAlertCommand { get; }

        public ICommand SetupParametersCommand { get; }

        public ICommand ImportAlertCommand { get; }
        
        public ICommand ExportAlertCommand { get; }

        public ReadOnlyCustomBindingList<AlertObject> AlertObjects => Session.GetAlertManager().GetAlertObjects().DatabaseModelObjectCollection;

        public AlertObject SelectedAlertObject
        {
            get => selectedAlertObject;
            set => SetProperty(ref selectedAlertObject, value, () => SelectedAlertObject);
        }

        #endregion
        
        #region Private Methodes

        private void EditAlert()
        {
            if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedAlertObject))
            {
                IModelSource<AlertObject, AlertObject> alertView = Session.GetAlertManager().GetAlertChain(SelectedAlertObject);
                View.OnAlertsChanged(PortfolioManagerState, alertView);
                Session.GetSession().Refresh();
            }
        }

        private string SelectedAlertObjectProperty()
        {
            return Get(() => SelectedAlertObject);
        }

        private void ShowErrors(Errors errors)
        {
            if (errors.HasErrors)
            {
                View.ReportErrors(errors);
            }
        }

        #endregion
    }
}
