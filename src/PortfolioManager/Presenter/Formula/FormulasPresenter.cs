/*
 * Backs a formula list screen: it shows the formulas in the session's transaction-scoped formula
 * store, tracks the selected one, and offers new, copy, delete and edit commands. Each command
 * that needs a selection first checks it with EntityValidator against the view's window. It then
 * works on the store or hands a formula collection to the view to load or edit. It ends by
 * refreshing the session so that bound lists show the change. Delete also asks the user to confirm
 * before it removes the selected formula from the store.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel.Formula;

namespace PortfolioManager.Presenter.Formula
{
    public class FormulasPresenter: PortfolioViewModelBase<IFormulaListener>
    {
        /// <summary>
        /// Holds the row the user picked in the view. It is null until a row is picked, which is
        /// why copy, edit and delete validate it first.
        /// </summary>
        private FormulaObject selectedFormulaObject;
        private readonly ICommand newCommand;
        private readonly ICommand copyCommand;
        private readonly ICommand deleteCommand;
        private readonly ICommand editCommand;
        
        public FormulasPresenter(IFormulaListener view, UserSession portfolioManagerState) : base(view,
            portfolioManagerState, false, true)
        {
            newCommand = new RelayCommand(New);
            copyCommand = new RelayCommand(Copy);
            // The delete steps run only when the selection passes validation and the user
            // confirms. A failed check or a declined confirmation leaves the store untouched.
            deleteCommand = new RelayCommand(() =>
            {
                if (EntityValidator.ValidateEntity(View.GetWindow(), SelectedFormulaObject) &&
                    EntityValidator.ConfirmAction(View.GetWindow()))
                {
                    FormulaListViewModel.CreateFormulaForUser(Session.UserObject,
                        Session.TransactionScopeContext().GetFormulaStore());
                
                    Session.TransactionScopeContext().GetFormulaStore().Remove(SelectedFormulaObject);
                    // The refresh comes after the removal so that bound lists drop the deleted
                    // formula.
                    Session.GetSession().Refresh();
                }
            });
            editCommand = new RelayCommand(Edit);
        }

        /// <summary>
        /// Because this is an expression-bodied property, it goes through the transaction scope on
        /// every read. It therefore follows whichever formula store the session holds at that
        /// moment.
        /// </summary>
        public ReadOnlyCustomBindingList<FormulaObject> FormulaObjects => Session.TransactionScopeContext().GetFormulaStore().DatabaseModelObjectCollection;

        public FormulaObject SelectedFormulaObject
        {
            get { return selectedFormulaObject; }
            set
            {
                SetProperty(ref selectedFormulaObject, value, () => SelectedFormulaObject);
            }
        }

        public ICommand NewCommand => newCommand;

        public ICommand CopyCommand => copyCommand;

        public ICommand DeleteCommand => deleteCommand;

        public ICommand EditCommand => editCommand;

        private void New()
        {
            // New needs no selection. It fetches a formula query set and passes it to the view to
            // load.
            IObjectSet<FormulaObject> newFormulaObjects = Session.TransactionScopeContext().GetFormulaQuery();

            View.OnFormulasLoaded(PortfolioManagerState, newFormulaObjects);
                
            Session.GetSession().Refresh();
        }

        private void Copy()
        {
            if (EntityValidator.ValidateEntity(View.GetWindow(), SelectedFormulaObject))
            {
                IObjectSet<FormulaObject> queryUoW = Session.TransactionScopeContext().GetFormulaQuery();

                // The selection is first resolved inside a nested unit of work opened from the
                // query set. CopyFormula receives that nested instance, not the selected object
                // itself.
                FormulaObject nestedFormulaObject = queryUoW.OpenNestedSession().CreateNestedUnitOfWork()
                    .GetNestedObject<FormulaObject>(SelectedFormulaObject);

                FormulaObject transactionScopeContextFormulaObject = FormulaListViewModel.CopyFormula(queryUoW, nestedFormulaObject);

                // The editor receives the copy as looked up through the query set's session, so
                // the original selection is never opened for editing.
                var editFormulaObject =
                    queryUoW.GetSession().GetChildCollection<FormulaObject, FormulaObject>(queryUoW,
                        transactionScopeContextFormulaObject);

                View.ShowFormulaEditor(PortfolioManagerState, editFormulaObject);
                    
                Session.GetSession().Refresh();
            }
        }

        private void Edit()
        {
            if (EntityValidator.ValidateEntity(View.GetWindow(), SelectedFormulaObject))
            {
                // Unlike Copy, Edit opens a link to the selected formula itself, taken from the
                // transaction scope.
                var editFormulaObject = Session.TransactionScopeContext().GetFormulaLink(SelectedFormulaObject);

                View.ShowFormulaEditor(PortfolioManagerState, editFormulaObject);
                    
                Session.GetSession().Refresh();
            }
        }
    }
}
