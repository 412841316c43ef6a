/*
 * Loads historical dividends on a background thread when the view is loaded, shows them, and lets
 * the user add a selected subset to the portfolio. The loaded command fills HistoricalDividends
 * and switches the content template from Loading to Data. The add command walks a copy of
 * SelectedHistoricalDividends and converts each item through the session. It removes each one from
 * the shown list, refreshes the session once, and then reports how many were added. Both lists are
 * created once in the constructor and are never replaced, so view bindings keep pointing at the
 * same instances.
 */
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.BusinessModel;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace PortfolioManager.Presenter.Income
{
    public class FindAndAddMissingDividendsPresenter : PortfolioViewModelBase<IFindMissingDividendsView>
    {
        private ObservableRangeCollection<HistoricalDividend> historicalDividends;
        private readonly IList<HistoricalDividend> selectedHistoricalDividends;
        private readonly ICommand addSelectedDividendsToPortfolioCommand;
        private readonly ICommand loadedCommand;
        private readonly ICommand closeCommand;
        private ContentControlTemplateType contentControlTemplateType;

        public FindAndAddMissingDividendsPresenter(
            IFindMissingDividendsView view,
            UserSession portfolioManagerState)
            : base(view, portfolioManagerState, false, true)
        {
            this.HistoricalDividends = new ObservableRangeCollection<HistoricalDividend>();
            this.selectedHistoricalDividends = new ResultList<HistoricalDividend>();

            this.addSelectedDividendsToPortfolioCommand = new RelayCommand(() =>
            {
                // The loop walks a buffered copy, so removing items from HistoricalDividends
                // inside the loop, and any selection changes that follow, cannot alter the
                // sequence being enumerated. Its Count also supplies the number in the message.
                var selectedHistoricalDividends = EnumerableExtensions.ToBufferedList(this.SelectedHistoricalDividends);
                foreach (var historicalDividend in selectedHistoricalDividends)
                {
                    // Australian dividends are passed with their specific type to the splits
                    // object. Every other dividend goes to the options object.
                    if (historicalDividend is HistoricalAustralianDividend historicalAustralianDividend)
                    {
                        Session.GetSplits().ToDividendObject(historicalAustralianDividend);
                    }
                    else
                    {
                        Session.GetOptions().ToDividendObject(historicalDividend);
                    }

                    // Removing each added dividend from the shown list means it can't be picked
                    // and added a second time.
                    this.HistoricalDividends.Remove(historicalDividend);
                }
                // The session refreshes once for the whole batch, not once per item.
                Session.GetSession().Refresh();

                // The count comes from the buffered selection, so with nothing selected the
                // message reads "0 dividends successfully added".
                this.View.GetDialogService().ShowMessage(
                    $"{selectedHistoricalDividends.Count} dividends successfully added to portfolio",
                    "Add Missing Dividends to Portfolio",
                    MessageBoxButton.OK,
                    MessageBoxImage.Information,
                    MessageBoxResult.None);
            }, false);

            this.loadedCommand = new RelayCommand(async () =>
            {
                // The loading (gauge) template shows while loading. The Data template is set only after the
                // results are added, so if the lookup throws, the gauge stays on screen.
                this.ContentControlTemplateType = ContentControlTemplateType.Loading;
                // The lookup runs off the UI thread. The code after the await resumes on the
                // captured context, where it updates the bound collection and the template.
                // Results are appended to whatever the list already holds.
                var historicalDividends = await Task.Run(() => {
                    return DividendHistoryService.GetHistoricalDividends(this.PortfolioManagerState, this.Session.GetSession());
                });
                this.HistoricalDividends.AddRange(historicalDividends);
                this.ContentControlTemplateType = ContentControlTemplateType.Data;
            }, false);

            this.closeCommand = new RelayCommand(() =>
            {
                this.View.Refresh();
            }, false);
        }

        /// <summary>
        /// The setter is private and is called only by the constructor, so the collection instance
        /// bound by the view stays the same.
        /// </summary>
        public ObservableRangeCollection<HistoricalDividend> HistoricalDividends
        {
            get => this.historicalDividends;
            private set => this.historicalDividends = value;
        }

        public IList<HistoricalDividend> SelectedHistoricalDividends => this.selectedHistoricalDividends;
        public ICommand AddSelectedDividendsToPortfolioCommand => this.addSelectedDividendsToPortfolioCommand;
        public ICommand LoadedCommand => this.loadedCommand;
        public ICommand CloseCommand => this.closeCommand;

        public ContentControlTemplateType ContentControlTemplateType
        {
            get => this.contentControlTemplateType;
            // The wrapper is built from the current value before SetProperty runs, so it carries
            // the old template type rather than the new one.
            set => this.SetProperty(
                ref this.contentControlTemplateType,
                value,
                () => this.Get(() => this.ContentControlTemplateType),
                new ContentTemplateWrapper<ContentControlTemplateType>(this.ContentControlTemplateType));
        }
    }
}
