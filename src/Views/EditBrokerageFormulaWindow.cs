using System.Windows.Threading;
using PortfolioManager.DatabaseModel;

namespace Views
{
    /// <summary>
    /// The brokerage formula manager's "edit" window: BrokerageFormulaEditor's view, the twin of
    /// NewBrokerageFormulaWindow. No file lays it out, so it has its view model as data context and no
    /// content of its own; Refresh closes it.
    /// </summary>
    [ViewName("EditBrokerageFormula")]
    public sealed class EditBrokerageFormulaWindow : DialogWindow, EditorContext, IView
    {
        private readonly BrokerageFormulaEditor viewModel;

        public EditBrokerageFormulaWindow(UserSession session, IPersistentObjectSet<BrokerageFormulaObject> formulas)
        {
            viewModel = new BrokerageFormulaEditor(this, session, formulas);
            DataContext = GetViewModel();
        }

        public BrokerageFormulaEditor GetViewModel()
        {
            return viewModel;
        }

        Dispatcher IView.Dispatcher => Dispatcher;

        void IView.Refresh()
        {
            Close();
        }
    }
}
