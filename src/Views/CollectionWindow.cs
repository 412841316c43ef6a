using PortfolioManager.DatabaseModel;

namespace Views
{
    /// <summary>
    /// The window that makes a new instrument formula (the instrument formula manager's "new"):
    /// InstrumentFormulaPage's view, on the output field window base. No file lays it out, so it
    /// has its view model as data context and no content of its own.
    /// </summary>
    [ViewName("NewInstrumentFormula")]
    public sealed class CollectionWindow : FormulaOutputWindowBase, FormulaPageContext
    {
        private readonly InstrumentFormulaPage viewModel;

        public CollectionWindow(UserSession session, IObjectCollection<InstrumentFormulaObject> instrumentFormulas)
        {
            viewModel = new InstrumentFormulaPage(this, session, instrumentFormulas);
            DataContext = GetViewModel();
        }

        public InstrumentFormulaPage GetViewModel()
        {
            return viewModel;
        }
    }
}
