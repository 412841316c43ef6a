/*
 * Presents the session's custom grids as a bindable list with a selected item and exposes six
 * relay commands over it. Commands that act on one grid first pass SelectedCustomGridObject to
 * EntityValidator.ValidateEntity with the view's dialog service, and they do nothing when it
 * returns false. New and edit hand a source from the session's custom grid controller to the view
 * and then refresh the session. Delete removes the grid from the controller's grid view collection
 * and then refreshes. Import reads a file chosen through the view, runs it through CustomGridXml
 * and sends the errors or the imported formulas back to the view. Export writes CustomGridXml
 * output to a file that the view chooses.
 */
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;


namespace PortfolioManager.Presenter.CustomGrid
{
    public class CustomGridsPresenter : PortfolioViewModelBase<ICustomGridListener>
    {
        /// <summary>
        /// Backing field for the selection, which stays null until the view sets
        /// SelectedCustomGridObject.
        /// </summary>
        private DatabaseModel.CustomGridObject _SelectedCustomGridObject;
        private readonly ICommand _SetupParametersCommand;
        private readonly ICommand _NewCustomGridCommand;
        private readonly ICommand _EditCustomGridCommand;
        private readonly ICommand _DeleteCustomGridCommand;
        private readonly ICommand _ImportCustomGridCommand;
        private readonly ICommand _ExportCustomGridCommand;

        public CustomGridsPresenter(ICustomGridListener view, UserSession portfolioManagerState) : base(view, portfolioManagerState, false, true)
        {
            _SetupParametersCommand = new RelayCommand(() =>
            {
                if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedCustomGridObject))
                    View.OnCustomGridIdRemoved(PortfolioManagerState, (TypeSafeObjectID<DatabaseModel.CustomGridObject>)SelectedCustomGridObject);
            });


            _NewCustomGridCommand = new RelayCommand(() =>
            {
                // No validation runs here because this command does not read the selection; the
                // session refresh waits for OnCustomGridsLoaded to return.
                var newCustomGrid = Session.GetCustomGridController().GetGridViewsDataSource();

                View.OnCustomGridsLoaded(PortfolioManagerState, newCustomGrid);

                Session.GetSession().Refresh();
            });


            _EditCustomGridCommand = new RelayCommand(() =>
                {
                    if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedCustomGridObject))
                    {
                        // The source is built for the selected grid, and the refresh runs only
                        // after OnCustomGridsUpdated returns.
                        var uow = Session.GetCustomGridController().GetGridObjectSource(SelectedCustomGridObject);

                        View.OnCustomGridsUpdated(PortfolioManagerState, uow);

                        Session.GetSession().Refresh();
                    }


                });

            _DeleteCustomGridCommand = new RelayCommand(DeleteSelectedCustomGrid);

            _ImportCustomGridCommand = new RelayCommand(() =>
                {
                    string fileName;
                    // The view supplies the file name through the out parameter; when it returns
                    // false the command stops and no refresh occurs.
                    if (View.TryFormatCustomGrid(ResourceStrings.Lookup(-467477035), out fileName))
                    {
                        // File.ReadAllText reads the whole file in one call and throws if the file
                        // cannot be read, which leaves the command before the refresh below.
                        string xmlTextFile = System.IO.File.ReadAllText(fileName);

                        // Match is given one handler for an errors result and
                        // ReportImportedFormulas for a sequence of imported formulas.
                        CustomGridXml.ImportFromXml(PortfolioManagerState.GetUserId(), xmlTextFile).Match(
                            (errors) =>
                            {
                                // An errors object whose HasErrors is false is dropped without
                                // notifying the view.
                                if (errors.HasErrors)
                                {
                                    View.OnCustomGridErrorsReported(errors);
                                }
                            },
                            ReportImportedFormulas
                            );
                        // This runs after Match whichever handler was used, so the grid list is
                        // refreshed even when the import reported errors.
                        Session.GetCustomGridController().OnRefresh();
                    }

                });

            _ExportCustomGridCommand = new RelayCommand(ExportCustomGrid);
        }


        public PortfolioManager.DatabaseModel.CustomGridObject SelectedCustomGridObject
        {
            get { return _SelectedCustomGridObject; }
            // The holder argument is built before SetProperty assigns, so it wraps the previous
            // selection rather than value.
            set { SetProperty(ref _SelectedCustomGridObject, value, GetSelectedCustomGridObjectName, new GridObjectHolder<DatabaseModel.CustomGridObject>(SelectedCustomGridObject)); }
        }

        public ReadOnlyCustomBindingList<DatabaseModel.CustomGridObject> CustomGridObjects
        {
            get
            {
                // Read through the controller on every get; this presenter keeps no copy of the
                // list.
                return Session.GetCustomGridController().GetGridViews().DatabaseModelObjectCollection;
            }
        }

        public ICommand SetupParametersCommand
        {
            get
            {
                return _SetupParametersCommand;
            }
        }

        public ICommand NewCustomGridCommand
        {
            get
            {
                return _NewCustomGridCommand;
            }
        }
        public ICommand EditCustomGridCommand
        {
            get
            {
                return _EditCustomGridCommand;
            }
        }

        public ICommand DeleteCustomGridCommand
        {
            get
            {
                return _DeleteCustomGridCommand;
            }
        }

        public ICommand ImportCustomGridCommand
        {
            get
            {
                return _ImportCustomGridCommand;
            }
        }

        public ICommand ExportCustomGridCommand
        {
            get
            {
                return _ExportCustomGridCommand;
            }
        }

        private void DeleteSelectedCustomGrid()
        {
            // Because of short-circuit order, confirmation is asked only for a valid selection,
            // and a declined confirmation leaves the grid in place.
            if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedCustomGridObject) && EntityValidator.ConfirmAction(View.GetDialogService()))
            {
                // This call comes before the Remove on the next line and takes the grid views through
                // an explicit cast to IObjectEvents.
                CustomGridListController.CreateCustomGridCollection(Session.UserObject, Session.GetCustomGridController().GetGridViews());
                Session.GetCustomGridController().GetGridViews().Remove(SelectedCustomGridObject);
                Session.GetSession().Refresh();
            }
        }

        private void ExportCustomGrid()
        {
            if (EntityValidator.ValidateEntity(View.GetDialogService(), SelectedCustomGridObject))
            {
                // The XML is built before the save dialog opens, so the export work is done even
                // if the user then cancels.
                string customGridXml = CustomGridXml.ExportToXml(Session, SelectedCustomGridObject);
                // The proposed name is the grid's Name followed by a suffix from ResourceStrings;
                // a null Name concatenates as an empty string.
                string proposedFileName = SelectedCustomGridObject.Name + ResourceStrings.Lookup(-467477109);
                string fileName;

                if(View.TryParseCustomGrid(ResourceStrings.Lookup(-467477104), proposedFileName, out fileName))
                {
                    // File.WriteAllText replaces any existing file at fileName in full.
                    System.IO.File.WriteAllText(fileName, customGridXml);
                }
            }
        }

        private string GetSelectedCustomGridObjectName()
        {
            return Get(() => SelectedCustomGridObject);
        }

        private void ReportImportedFormulas(IEnumerable<ImportedFormula> x)
        {
            // Any stops at the first element, so an empty sequence sends nothing to the view; a
            // non-empty sequence is passed on whole.
            if (x.Any())
                View.OnCustomGridMessagesReported(x);
        }
    }
}
