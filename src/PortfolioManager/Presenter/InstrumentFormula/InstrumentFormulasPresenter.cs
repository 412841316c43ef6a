/*
 * Backs a view that lists the instrument formula objects held in the session's formula store. Its
 * commands set up, create, edit, delete, import and export formulas, and set or clear the user's
 * default. Most commands first pass SelectedInstrumentFormulaObject through EntityValidator with
 * the view's message dialog service, and do nothing when that check fails. Commands that change
 * data then refresh the session. InstrumentFormulaObjects reads straight from the store on every
 * access, so it reflects those changes. Import and export move formula XML between files and the
 * store through FormulaSerializer, using file paths obtained from the view.
 */
namespace PortfolioManager.Presenter.InstrumentFormula
{
    using System.IO;
    using System.Linq;
    using System.Windows.Input;
    using GalaSoft.MvvmLight.CommandWpf;
    using PortfolioManager.Collection.BindingList;
    using PortfolioManager.DatabaseModel;
    using PortfolioManager.Util;
    using System.Windows;

    public class InstrumentFormulasPresenter : PortfolioViewModelBase<IInstrumentFormulaHandler>
    {
        /// <summary>
        /// Backing field for the current selection; it stays null until the view sets it, which is
        /// why each selection-based command validates it first.
        /// </summary>
        private InstrumentFormulaObject instrumentFormulaObject;
        private readonly ICommand setupParameterCommand;
        private readonly ICommand newInstrumentFormulaCommand;
        private readonly ICommand editInstrumentFormulaCommand;
        private readonly ICommand deleteInstrumentFormulaCommand;
        private readonly ICommand makeDefaultCommand;
        private readonly ICommand clearDefaultCommand;
        private readonly ICommand importInstrumentFormulaCommand;
        private readonly ICommand exportInstrumentFormulaCommand;


        public InstrumentFormulasPresenter(IInstrumentFormulaHandler view, UserSession portfolioManagerState) 
            : base(view, portfolioManagerState, false, true)
        {
            this.setupParameterCommand = new RelayCommand(() =>
            {
                // Once validated, the selected formula's type-safe ID is handed to the view along
                // with the user state.
                if (EntityValidator.ValidateEntity(this.View.GetMessageDialogService(), this.SelectedInstrumentFormulaObject))
                {
                    this.View.OnInstrumentFormulaIdRemoved(
                        this.PortfolioManagerState,
                        this.SelectedInstrumentFormulaObject.TypeSafeInstrumentFormulaObjectID);
                }
            }, false);

            this.newInstrumentFormulaCommand = new RelayCommand(() =>
            {
                // This command skips validation and does not depend on the selection. It fetches
                // the store's formulas query, gives it to the view, and then refreshes the
                // session.
                IObjectSet<InstrumentFormulaObject> instrumentFormulaObjects = this.Session.GetInstrumentFormulaStore().GetFormulasQuery();
                this.View.OnInstrumentFormulasLoaded(this.PortfolioManagerState, instrumentFormulaObjects);
                Session.GetSession().Refresh();
            }, false);

            this.editInstrumentFormulaCommand = new RelayCommand(() =>
            {
                if (EntityValidator.ValidateEntity(this.View.GetMessageDialogService(), this.SelectedInstrumentFormulaObject))
                {
                    // UpdateFormula returns a model source for the selected formula, and that
                    // source is what the view receives. The session is refreshed afterwards.
                    IModelSource<InstrumentFormulaObject, InstrumentFormulaObject> selectedInstrumentFormulaObject =
                        this.Session.GetInstrumentFormulaStore().UpdateFormula(this.SelectedInstrumentFormulaObject);
                    View.OnInstrumentFormulasUpdated(PortfolioManagerState, selectedInstrumentFormulaObject);
                    Session.GetSession().Refresh();
                }
            }, false);

            this.deleteInstrumentFormulaCommand = new RelayCommand(() =>
            {
                // Both checks must pass. Because && short-circuits, the confirmation prompt
                // appears only when the selection is valid.
                if (EntityValidator.ValidateEntity(this.View.GetMessageDialogService(), this.SelectedInstrumentFormulaObject) &&
                    EntityValidator.ConfirmAction(this.View.GetMessageDialogService()))
                {
                    // A formula record is created from the user and the current formula list
                    // before the selected formula is removed, so the list it receives still
                    // contains that formula.
                    InstrumentFormulaStore.CreateFormulaRecord(
                        this.Session.UserObject,
                        this.Session.GetInstrumentFormulaStore().GetFormulas());
                    this.Session.GetInstrumentFormulaStore().GetFormulas().Remove(this.SelectedInstrumentFormulaObject);
                    Session.GetSession().Refresh();
                }
            }, false);

            this.makeDefaultCommand = new RelayCommand(() =>
            {
                // This acts only when the selection is not already the user's default. Clear
                // default below is the mirror case, so each command is a no-op in the other's
                // state.
                if (EntityValidator.ValidateEntity(this.View.GetMessageDialogService(), this.SelectedInstrumentFormulaObject) && 
                    !this.SelectedInstrumentFormulaObject.IsDefaultForCurrentUser)
                {
                    UserObject userObject = this.Session.UserObject;
                    UserDefaultsManager.SetDefaultInstrument(userObject, this.SelectedInstrumentFormulaObject);
                    Session.GetSession().Refresh();
                }
            }, false);

            this.clearDefaultCommand = new RelayCommand(() =>
            {
                if (EntityValidator.ValidateEntity(this.View.GetMessageDialogService(), this.SelectedInstrumentFormulaObject) &&
                    this.SelectedInstrumentFormulaObject.IsDefaultForCurrentUser)
                {
                    UserObject userObject = this.Session.UserObject;
                    UserDefaultsManager.ClearDefaultInstrument(userObject, this.SelectedInstrumentFormulaObject);
                    Session.GetSession().Refresh();
                }
            }, false);

            this.importInstrumentFormulaCommand = new RelayCommand(() =>
            {
                // The view supplies the path to read. When it returns false, no file is read and
                // nothing is loaded.
                if (this.View.TryFormatInstrumentFormula("Import Instrument Formula", out string filePath))
                {
                    var instrumentFormulaXmlBulk = File.ReadAllText(filePath);
                    // The bulk XML is loaded under the current user's id. ExecuteWithErrorHandling
                    // then reports back through two callbacks: the first receives errors and the
                    // second receives messages.
                    var loadFunc = FormulaSerializer.LoadInstrumentFormulaXmlBulk(
                        this.PortfolioManagerState.GetUserId(), instrumentFormulaXmlBulk);
                    loadFunc.ExecuteWithErrorHandling(errors =>
                    {
                        // Errors reach the view only when HasErrors is true. Messages reach it
                        // only when the sequence is non-empty.
                        if (errors.HasErrors)
                        {
                            this.View.OnInstrumentErrorsReported(errors);
                        }
                    },
                    ext =>
                    {
                        if (ext.Any())
                        {
                            this.View.OnInstrumentMessagesReported(ext);
                        }
                    });
                    // After a load, whatever its outcome, this refreshes the formula store itself
                    // rather than the whole session.
                    Session.GetInstrumentFormulaStore().Refresh();
                }
            }, false);

            this.exportInstrumentFormulaCommand = new RelayCommand(() =>
            {
                if (EntityValidator.ValidateEntity(this.View.GetMessageDialogService(), this.SelectedInstrumentFormulaObject))
                {
                    // The XML and the suggested file name, the formula name plus ".xif", are built
                    // before the view is asked for a path. They are produced even when no file
                    // ends up being written.
                    var bulkXml = FormulaSerializer.ToInstrumentFormulaXmlBulk(this.Session, this.SelectedInstrumentFormulaObject);
                    var fileName = this.SelectedInstrumentFormulaObject.Name + ".xif";
                    if (this.View.TryParseInstrumentFormula("Export Instrument Formula", fileName, out string filePath))
                    {
                        // WriteAllText creates the file, or overwrites it if it already exists.
                        System.IO.File.WriteAllText(filePath, bulkXml);
                    }
                }
            }, false);
        }

        /// <summary>
        /// Nothing is cached here: every read goes to the store, so a binding that re-reads after a
        /// refresh sees the store's current collection.
        /// </summary>
        public ReadOnlyCustomBindingList<InstrumentFormulaObject> InstrumentFormulaObjects => 
            Session.GetInstrumentFormulaStore().GetFormulas().DatabaseModelObjectCollection;

        public InstrumentFormulaObject SelectedInstrumentFormulaObject
        {
            get => this.instrumentFormulaObject;
            // The FormulaChangeLink is built from the current selection before SetProperty assigns
            // the new value, so it wraps the previous object.
            set => this.SetProperty(
                ref this.instrumentFormulaObject,
                value,
                () => this.Get(() => this.SelectedInstrumentFormulaObject),
                new FormulaChangeLink<InstrumentFormulaObject>(this.SelectedInstrumentFormulaObject));
        }

        public ICommand SetupParameterCommand => this.setupParameterCommand;

        public ICommand NewInstrumentFormulaCommand => this.newInstrumentFormulaCommand;

        public ICommand EditInstrumentFormulaCommand => this.editInstrumentFormulaCommand;

        public ICommand DeleteInstrumentFormulaCommand => this.deleteInstrumentFormulaCommand;

        public ICommand MakeDefaultCommand => this.makeDefaultCommand;

        public ICommand ClearDefaultCommand => this.clearDefaultCommand;

        public ICommand ImportInstrumentFormulaCommand => this.importInstrumentFormulaCommand;

        public ICommand ExportInstrumentFormulaCommand => this.exportInstrumentFormulaCommand;
    }
}
