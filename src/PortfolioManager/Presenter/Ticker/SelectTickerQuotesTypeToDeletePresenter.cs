/*
 * Backs a dialog for choosing which ticker quote types to delete. It derives from ViewHolder
 * rather than PortfolioViewModelBase, so it needs only a view and no session. CancelClicked starts
 * true, and only the OK command sets it to false. Both commands end with View.Refresh().
 */
using System.Collections.Generic;
using System.Windows.Input;
using PortfolioManager.Core;
using PortfolioManager.Util;
using PortfolioManager.View.Interface.Ticker;
using GalaSoft.MvvmLight.CommandWpf;

namespace PortfolioManager.Presenter.Ticker
{
    public class SelectTickerQuotesTypeToDeletePresenter : ViewHolder<ISelectTickerQuotesTypeView>
    {
        private IList<TickerQuotesType> _selectedTickerQuotesTypes;
        private bool _cancelClicked;

        readonly ICommand _okCommand;
        readonly ICommand _cancelCommand;

        public SelectTickerQuotesTypeToDeletePresenter(ISelectTickerQuotesTypeView view)
            : base(view)
        {
            // Starts as an empty ResultList, so readers get an empty list rather than null before
            // anything is chosen.
            this._selectedTickerQuotesTypes = new ResultList<TickerQuotesType>();
            this.CancelClicked = true;

            this._okCommand = new RelayCommand(this.onOKCommandExecute);
            // Cancel only refreshes the view and leaves CancelClicked unchanged.
            this._cancelCommand = new RelayCommand(() => View.Refresh());
        }

        public IList<TickerQuotesType> SelectedTickerQuotesTypes
        {
            get => this._selectedTickerQuotesTypes;

            set => this.SetProperty(ref this._selectedTickerQuotesTypes, value, () => this.SelectedTickerQuotesTypes);
        }

        public bool CancelClicked
        {
            get => this._cancelClicked;

            // Private and without change notification; only onOKCommandExecute changes it.
            private set => this._cancelClicked = value;
        }

        public ICommand OkCommand => this._okCommand;

        public ICommand CancelCommand => this._cancelCommand;

        private void onOKCommandExecute()
        {
            this.CancelClicked = false;
            View.Refresh();
        }
    }
}
