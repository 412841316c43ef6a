/*
 * Backs a dialog for choosing a parameter domain. It takes a snapshot of the domain entries from
 * the current catalog, tracks the chosen entry, and reports in WasOkClicked whether the user
 * confirmed a choice. OK without a selection shows a message. OK with a selection, or cancel,
 * refreshes the view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Formula.Parameter;

namespace PortfolioManager.Presenter.Formula.Testing
{
    public class SelectDomainPresenter: ViewHolder<ISelectDomainView>
    {
        private bool wasOkClicked;
        private readonly IReadOnlyList<DomainEntryBase> domainEntries;
        private DomainEntryBase selectedDomainEntry;
        private readonly ICommand okCommand;
        private readonly ICommand cancelCommand;

        public SelectDomainPresenter(ISelectDomainView view) : base(view)
        {
            WasOkClicked = false;
            // The catalog's keys are copied into a list once, here, so the dialog does not see
            // catalog changes made after it is built.
            domainEntries = DomainCatalog.Current()
                .GetDomainValues()
                .Keys.ToList();
            
            okCommand = new RelayCommand(() =>
            {
                if (SelectedDomainEntry != null)
                {
                    // WasOkClicked is set only by OK with a selection; cancel leaves it false.
                    WasOkClicked = true;
                    View.Refresh();
                }
                else
                {
                    // With no selection, a warning is shown using resource text. WasOkClicked
                    // stays false and the view is not refreshed.
                    View.GetWindow().ShowMessage(ResourceStrings.Lookup(-467478648),
                        ResourceStrings.Lookup(-467478614), MessageBoxButton.OK, MessageBoxImage.Hand,
                        MessageBoxResult.None);
                }
            });
            
            cancelCommand = new RelayCommand(() =>
            {
                View.Refresh();
            });
        }
        
        public bool WasOkClicked
        {
            get { return wasOkClicked; }
            private set { wasOkClicked = value; }
        }
        
        public IReadOnlyList<DomainEntryBase> DomainEntries => domainEntries;

        public DomainEntryBase SelectedDomainEntry
        {
            get { return selectedDomainEntry; }
            set
            {
                SetProperty(ref selectedDomainEntry, value, () => SelectedDomainEntry);
            }
        }

        public ICommand OkCommand => okCommand;

        public ICommand CancelCommand => cancelCommand;
    }
}
