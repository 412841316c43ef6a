/*
 * Drives a function picker: it lists the registered functions, tracks the selected one, and
 * records in Insert whether the user chose to insert it. Both commands refresh the view. Only the
 * insert command with a selection sets Insert, so a caller reads it afterwards to tell an insert
 * from a cancel.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Formula.Core;

namespace PortfolioManager.Presenter.Formula
{
    public class FunctionsPresenter: ViewHolder<IFunctionsView>
    {
        private bool insert;
        private FunctionInfo selectedFunctionInfo;
        private readonly ICommand insertCommand;
        private readonly ICommand cancelCommand;

        public FunctionsPresenter(IFunctionsView view) : base(view)
        {
            // Insert starts false, so cancelling, or pressing insert with nothing selected,
            // reports that nothing was inserted.
            Insert = false;
            
            insertCommand = new RelayCommand(() =>
            {
                if (SelectedFunctionInfo != null)
                {
                    Insert = true;
                }
                
                View.Refresh();
            });
            
            cancelCommand = new RelayCommand(() =>
            {
                View.Refresh();
            });
        }

        public bool Insert
        {
            get { return insert; }
            private set { insert = value; }
        }
        
        /// <summary>
        /// The list is rebuilt from the registry's values on every read.
        /// </summary>
        public ResultList<FunctionInfo> FunctionInfos => EnumerableExtensions.ToBufferedList(FunctionRegistry.FunctionInfos.Values);

        public FunctionInfo SelectedFunctionInfo
        {
            get { return selectedFunctionInfo; }
            set
            {
                SetProperty(ref selectedFunctionInfo, value, () => SelectedFunctionInfo);
            }
        }
        
        public ICommand InsertCommand => insertCommand;

        public ICommand CancelCommand => cancelCommand;
    }
}
