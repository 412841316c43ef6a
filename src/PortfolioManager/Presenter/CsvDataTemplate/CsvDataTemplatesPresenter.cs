/*
 * Lists the user's CSV data templates from the session's template cache and offers commands to
 * create, edit, delete, import and export them, working on the template held in
 * SelectedCsvDataTemplateObject. Commands that need a selection first pass it through
 * EntityValidator and do nothing if that fails; delete also asks for confirmation. New and edit
 * hand a collection from the cache to a view callback and refresh the session once the callback
 * returns, so changes made in the dialog are picked up afterwards. Import and export move XML text
 * between CsvTemplateIO and a file path the view supplies.
 */
using System.IO;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.Util;

namespace PortfolioManager.Presenter.CsvDataTemplate
{
    public class CsvDataTemplatesPresenter : PortfolioViewModelBase<IImportHandler>
    {
        public CsvDataTemplatesPresenter(IImportHandler view, UserSession portfolioManagerState) :
            base(view, portfolioManagerState,
                false,
                true)
        {
            newCsvDataTemplateCommand = new RelayCommand(OnNewCommand);

            editCsvDataTemplateCommand = new RelayCommand(OnEditCommand);

            deleteCsvDataTemplateCommand = new RelayCommand(() =>
            {
                // Both checks must pass, and because && short-circuits, ConfirmAction is never
                // shown when validation fails.
                if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedCsvDataTemplateObject)
                    && EntityValidator.ConfirmAction(View.GetMessageDialogService()))
                {
                    // The cache collection passed here is the same one the selected template is
                    // removed from on the next line.
                    CsvDataTemplateCache.CreateImportTemplate(Session.UserObject,
                        Session.GetCsvDataTemplateCache().GetTemplateCache());
                    Session.GetCsvDataTemplateCache().GetTemplateCache().Remove(SelectedCsvDataTemplateObject);
                    Session.GetSession().Refresh();
                }
            });

            importCsvDataTemplateCommand = new RelayCommand(() =>
            {
                // TryParseValue supplies the path to read; when it returns false nothing is read
                // and the cache is not refreshed.
                if (View.TryParseValue(UIMessages.CsvDataTemplateImport, out string fileName))
                {
                    string xml = File.ReadAllText(fileName);

                    // Match takes the error handler first and the success handler second. Errors go
                    // to the view only when HasErrors is set. An empty result skips ProcessItems,
                    // so the view is not asked to handle zero items.
                    CsvTemplateIO.ImportCsvTemplate(PortfolioManagerState.GetUserId(), xml).Match(e =>
                        {
                            if (e.HasErrors)
                                View.ReportErrors(e);
                        },
                        csvDataTemplates =>
                        {
                            if (csvDataTemplates.Any())
                                View.ProcessItems(csvDataTemplates);
                        });

                    // The template cache is reloaded after every attempted import, whether Match
                    // took the error branch or the success branch.
                    Session.GetCsvDataTemplateCache().Refresh();
                }
            });

            exportCsvDataTemplateCommand = new RelayCommand(() =>
            {
                if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedCsvDataTemplateObject))
                {
                    // The XML is built before the view asks for a target path, so choosing not to
                    // save simply discards it.
                    string xml = CsvTemplateIO.ExportCsvTemplate(Session, SelectedCsvDataTemplateObject);
                    // The suggested file name is the template name plus an extension, e.g. a
                    // template named Broker gives Broker.xml.
                    string filename = SelectedCsvDataTemplateObject.Name + ".xml";
                    // The file is written only when TryParseField returns true, and it uses the
                    // path returned there rather than the suggestion.
                    if (View.TryParseField(UIMessages.CsvDataTemplateExport, filename, out string fileName))
                        File.WriteAllText(fileName, xml);
                }
            });
        }

        public ReadOnlyCustomBindingList<CsvDataTemplateObject>
            CsvDataTemplateObjects
        {
            // Read from the session cache on each access, so the list reflects the cache after any
            // refresh.
            get { return Session.GetCsvDataTemplateCache().GetTemplateCache()
                    .DatabaseModelObjectCollection;
            }
        }

        private CsvDataTemplateObject selectedCsvDataTemplateObject;

        public CsvDataTemplateObject SelectedCsvDataTemplateObject
        {
            get { return selectedCsvDataTemplateObject; }
            set
            {
                SetProperty(ref selectedCsvDataTemplateObject, value,
                    () => SelectedCsvDataTemplateObject);
            }
        }

        private readonly ICommand newCsvDataTemplateCommand;

        public ICommand NewCsvDataTemplateCommand
        {
            get { return newCsvDataTemplateCommand; }
        }

        private readonly ICommand editCsvDataTemplateCommand;

        public ICommand EditCsvDataTemplateCommand
        {
            get { return editCsvDataTemplateCommand; }
        }

        private readonly ICommand deleteCsvDataTemplateCommand;

        public ICommand DeleteCsvDataTemplateCommand
        {
            get { return deleteCsvDataTemplateCommand; }
        }

        private readonly ICommand importCsvDataTemplateCommand;

        public ICommand ImportCsvDataTemplateCommand
        {
            get { return importCsvDataTemplateCommand; }
        }

        private readonly ICommand exportCsvDataTemplateCommand;

        public ICommand ExportCsvDataTemplateCommand
        {
            get { return exportCsvDataTemplateCommand; }
        }

        private void OnNewCommand()
        {
            // The cache's template collection is handed to the view for the add dialog, and the
            // session refresh waits until that callback returns.
            var dtcw = Session.GetCsvDataTemplateCache().GetTemplateCollection();
            View.OnCsvTemplatesAdded(PortfolioManagerState, dtcw);
            Session.GetSession().Refresh();
        }

        private void OnEditCommand()
        {
            if (EntityValidator.ValidateEntity(View.GetMessageDialogService(), SelectedCsvDataTemplateObject))
            {
                // Edit passes the object that CreateTemplateRemoval builds from the selection, not
                // the selection itself, to OnCsvTemplatesChanged.
                var dtc = Session.GetCsvDataTemplateCache().CreateTemplateRemoval(SelectedCsvDataTemplateObject);
                View.OnCsvTemplatesChanged(PortfolioManagerState, dtc);
                Session.GetSession().Refresh();
            }
        }
    }
}
