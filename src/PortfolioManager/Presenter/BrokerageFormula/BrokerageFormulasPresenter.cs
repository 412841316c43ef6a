/*
 * View-model for the brokerage formula screen: it exposes the cached formula collection, a
 * selected formula and eight commands for the view to bind. Five commands (setup, edit, delete,
 * make default, export) first validate the selection through EntityValidator with the view's
 * dialog service and stop if that fails. Edits to the data go through the formula cache or
 * UserDefaultsManager and are followed by a session refresh. Import reads a chosen file, passes
 * its text to BrokerageFormulaXml, reports errors or formulas through the view and then refreshes
 * the formula cache.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Collection.GenericTypedList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using System.IO;
using System.Linq;
using PortfolioManager.Common;
using PortfolioManager.Dynamic;

namespace PortfolioManager.Presenter.BrokerageFormula
    {
    public class BrokerageFormulasPresenter : PortfolioViewModelBase<IBrokerageFormulaHandler>
        {
        /// <summary>
        /// Backing field for the selection; the commands that need a selection pass it to
        /// EntityValidator before using it.
        /// </summary>
        private BrokerageFormulaObject _selectedBrokerageFormulaObject;
        private readonly ICommand _setupParameterCommand;
        private readonly ICommand _newBrokerageFormulaCommand;
        private readonly ICommand _editBrokerageFormulaCommand;
        private readonly ICommand _deleteBrokerageFormulaCommand;
        private readonly ICommand _makeDefaultCommand;
        private readonly ICommand _clearDefaultCommand;
        private readonly ICommand _importBrokerageFormulaCommand;
        private readonly ICommand _exportBrokerageFormulaCommand;

        /// <summary>
        /// All commands are built once here and exposed through read-only properties, so the view
        /// always binds to the same instances.
        /// </summary>
        public BrokerageFormulasPresenter(IBrokerageFormulaHandler view, UserSession portfolioManagerState) : base(view, portfolioManagerState, false, true)
            {
            _setupParameterCommand = new RelayCommand(() =>
            {
                var dialogService = View.GetDialogService();

                // Returns early when validation fails, so the view handler below never receives an
                // invalid selection.
                if (!EntityValidator.ValidateEntity(dialogService, SelectedBrokerageFormulaObject)) return;

                // Passes the session state and the selected formula's type-safe ID to this view
                // handler.
                View.OnBrokerageFormulaIdRemoved(PortfolioManagerState, SelectedBrokerageFormulaObject.TypeSafeBrokerageFormulaObjectID);
            });

            _newBrokerageFormulaCommand = new RelayCommand(PopulateBrokerageFormulaCallback);
            _editBrokerageFormulaCommand = new RelayCommand(EditBrokerageFormulaCallback);
            _deleteBrokerageFormulaCommand = new RelayCommand(DeleteBrokerageFormulaCallback);
            _makeDefaultCommand = new RelayCommand(MakeDefaultCallback);
            _clearDefaultCommand = new RelayCommand(ClearDefaultCallback);

            _importBrokerageFormulaCommand = new RelayCommand(() =>
            {
                // Continues only when the view returns true with a path; ".bfml" is the extension
                // passed to the view.
                if (View.TryFormatBrokerageFormula(".bfml", out var pathname))
                {
                    var fileContent = File.ReadAllText(pathname);
                    // The import result is matched two ways: errors go to ReportImportErrors, and
                    // a formula collection goes to the view only if it is non-empty.
                    BrokerageFormulaXml
                        .ImportBrokerageFormula(PortfolioManagerState.GetUserId(), fileContent)
                        .Match(ReportImportErrors, formulas =>
                        {
                            if (formulas.Any())
                                View.OnBrokerageMessagesReported(formulas);
                        });
                    // Runs after either branch, errors included, whenever a path was chosen.
                    Session.GetBrokerageFormulaCache().Refresh();
                }
            });

            _exportBrokerageFormulaCommand = new RelayCommand(() =>
            {
                if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedBrokerageFormulaObject))
                {   //call convert to bfml
                    var content = BrokerageFormulaXml.SerializeBrokerageFormula(Session, SelectedBrokerageFormulaObject);
                    // A formula named "Standard" gives the suggested filename "Standard.bfml"; the
                    // content is serialized before the path is asked for, so it is built even if
                    // no path is returned.
                    var filename = SelectedBrokerageFormulaObject.Name + ".bfml";
                    if (View.TryParseBrokerageFormula(".bfml", filename, out var pathname))
                        {   //call write file method
                        File.WriteAllText(pathname, content);
                        }
                }
            });
        }

        /// <summary>
        /// Looked up from the cache on every read rather than stored, so bindings see whatever
        /// collection the cache currently holds.
        /// </summary>
        public ReadOnlyCustomBindingList<BrokerageFormulaObject> BrokerageFormulaObjects => Session.GetBrokerageFormulaCache().GetBrokerageFormulas().DatabaseModelObjectCollection;

        public BrokerageFormulaObject SelectedBrokerageFormulaObject
        {
            get => _selectedBrokerageFormulaObject;
            // Assignment goes through the base class's SetProperty with this property's
            // expression.
            set => SetProperty(ref _selectedBrokerageFormulaObject, value, () => SelectedBrokerageFormulaObject);
        }

        public ICommand SetupParameterCommand => _setupParameterCommand;

        public ICommand NewBrokerageFormulaCommand => _newBrokerageFormulaCommand;

        public ICommand EditBrokerageFormulaCommand => _editBrokerageFormulaCommand;

        public ICommand DeleteBrokerageFormulaCommand => _deleteBrokerageFormulaCommand;

        public ICommand MakeDefaultCommand => _makeDefaultCommand;

        public ICommand ClearDefaultCommand => _clearDefaultCommand;

        public ICommand ImportBrokerageFormulaCommand => _importBrokerageFormulaCommand;

        public ICommand ExportBrokerageFormulaCommand => _exportBrokerageFormulaCommand;

        private void PopulateBrokerageFormulaCallback()
        {
            // Needs no selection: the cache's formula query is handed to the view with the session
            // state.
            var formulaQuery = Session.GetBrokerageFormulaCache().GetFormulaQuery();
            View.OnBrokerageFormulasLoaded(PortfolioManagerState, formulaQuery);
            Session.GetSession().Refresh();
        }

        private void EditBrokerageFormulaCallback()
        {
            if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedBrokerageFormulaObject))
            {
                // The view receives the cache's transformed form of the selection, not the
                // selected object itself.
                var viewModel = Session.GetBrokerageFormulaCache().TransformFormula(SelectedBrokerageFormulaObject);
                View.OnBrokerageFormulasUpdated(PortfolioManagerState, viewModel);
                Session.GetSession().Refresh();
            }
        }

        private void DeleteBrokerageFormulaCallback()
        {
            // The && short-circuits, so confirmation is asked only after validation passes.
            if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedBrokerageFormulaObject) && EntityValidator.ConfirmAction(View.GetDialogService()))
                {
                // CreateFormulaEntry receives the user and the whole formula collection before the
                // selected item is removed from that collection.
                BrokerageFormulaCache.CreateFormulaEntry(Session.UserObject, Session.GetBrokerageFormulaCache().GetBrokerageFormulas());
                Session.GetBrokerageFormulaCache().GetBrokerageFormulas().Remove(SelectedBrokerageFormulaObject);
                Session.GetSession().Refresh();
                }
        }

        private void MakeDefaultCallback()
            {
            if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedBrokerageFormulaObject))
                {
                // An existing default is left alone, and no session refresh happens in that case.
                if (!SelectedBrokerageFormulaObject.IsDefaultForCurrentUser)
                    {   //make it the default for the current user
                    UserDefaultsManager.SetDefaultBrokerage(Session.UserObject, SelectedBrokerageFormulaObject);
                    Session.GetSession().Refresh();
                    }
                }
            }

        private void ClearDefaultCallback()
            {
            // Unlike the other default command this checks no selection and runs unconditionally.
            UserDefaultsManager.ClearDefaultBrokerage(Session.UserObject);
            Session.GetSession().Refresh();
            }

        private void ReportImportErrors(Errors errors)
            {
            // Error objects without errors are ignored, so the view is only told when there is
            // something to report.
            if (errors.HasErrors)
                {
                View.OnBrokerageErrorsReported(errors);
                }
            }

        }
    }
