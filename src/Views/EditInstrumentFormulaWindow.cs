using PortfolioManager.DatabaseModel;

namespace Views
{
    /// <summary>
    /// The window that edits a stored instrument formula: InstrumentFormulaViewModel's view, on the
    /// output field window base. No file lays it out, so it has its view model as data context and
    /// no content of its own.
    /// </summary>
    [ViewName("EditInstrumentFormula")]
    public sealed class EditInstrumentFormulaWindow : FormulaOutputWindowBase, FormulaListHost
    {
        private readonly InstrumentFormulaViewModel viewModel;

        public EditInstrumentFormulaWindow(UserSession session, IPersistentObjectSet<InstrumentFormulaObject> instrumentFormulas)
        {
            viewModel = new InstrumentFormulaViewModel(this, session, instrumentFormulas);
            DataContext = GetViewModel();
        }

        public InstrumentFormulaViewModel GetViewModel()
        {
            return viewModel;
        }
    }
}
