/*
 * Window that lists the market trading hours templates from the session's template source and lets
 * the user create, edit or mark for deletion the one selected in the list. Each button handler
 * either opens a modal dialog through DialogLauncher or changes the deletion mark, and then
 * refreshes the session. Edit and delete act only on a selected template that passes validation
 * and has no deletion record yet.
 */
using System.Windows;
using DevExpress.Xpo.DB.Exceptions;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;

namespace Views
{
    [ViewName("MarketTradingHoursTemplates")]
    public sealed partial class MarketTradingHoursTemplatesView : SessionWindowBase
    {
        /// <summary>
        /// Backing field for the template selected in the list. The edit and delete handlers pass
        /// it to ValidateObject before they use it.
        /// </summary>
        private MarketTradingHoursTemplateObject selectedMarketTradingHoursTemplateObject;

        public MarketTradingHoursTemplatesView(UserSession session) : base(session, true)
        {
            InitializeComponent();
        }

        private void NewButton_Click(object sender, RoutedEventArgs e)
        {
            // A new template list is built on each click and handed to the creation dialog.
            IObjectSet<MarketTradingHoursTemplateObject> templates = Session.GetMarketTradingHoursTemplateSource().CreateTemplateList();
            DialogLauncher.ShowDialogSafely(() => new MarketTradingHoursTemplateWindow(PortfolioManagerState, templates), this);
            // The session is refreshed only after the modal dialog returns, once any new template
            // has been created there.
            Session.GetSession().Refresh();
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (ValidationDialogs.ValidateObject(this, SelectedMarketTradingHoursTemplateObject))
            {
                // A template that already has a deletion record is skipped without a message, so
                // it is never marked twice.
                if (!SelectedMarketTradingHoursTemplateObject.MarkedForDeletionRecord.HasValue)
                {
                    if (ValidationDialogs.ConfirmAction(this))
                    {
                        MarketTradingHoursTemplateSource.CreateTemplate(Session.UserObject, (IObjectEvents<MarketTradingHoursTemplateObject>)Session.GetMarketTradingHoursTemplateSource().GetTemplates());
                        // The mark is set before the refresh. If the refresh throws
                        // LockingException, the user is warned and the mark is cleared again, so
                        // the template ends up unmarked.
                        MarketTradingHoursTemplateSource.SetMarkedForDeletion(SelectedMarketTradingHoursTemplateObject, true);
                        try
                        {
                            Session.GetSession().Refresh();
                        }
                        catch (LockingException)
                        {
                            ValidationDialogs.ShowWarning(this);
                            MarketTradingHoursTemplateSource.SetMarkedForDeletion(SelectedMarketTradingHoursTemplateObject, false);
                        }
                    }
                }
            }
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            if (ValidationDialogs.ValidateObject(this, SelectedMarketTradingHoursTemplateObject))
            {
                if (!SelectedMarketTradingHoursTemplateObject.MarkedForDeletionRecord.HasValue)
                {
                    // The lookup is built around the selected template, and the edit dialog
                    // receives only that lookup.
                    IModelSource<MarketTradingHoursTemplateObject, MarketTradingHoursTemplateObject> templateLookup = Session.GetMarketTradingHoursTemplateSource().CreateTemplateLookup(SelectedMarketTradingHoursTemplateObject);
                    DialogLauncher.ShowDialogSafely(() => new EditMarketTradingHoursTemplateWindow(PortfolioManagerState, templateLookup), this);
                    Session.GetSession().Refresh();
                }
            }
        }

        public ReadOnlyCustomBindingList<MarketTradingHoursTemplateObject> MarketTradingHoursTemplateObjects
        {
            // The collection is read from the session's template source on every access and is not
            // cached in the window.
            get { return Session.GetMarketTradingHoursTemplateSource().GetTemplates().DatabaseModelObjectCollection; }
        }

        public MarketTradingHoursTemplateObject SelectedMarketTradingHoursTemplateObject
        {
            get { return selectedMarketTradingHoursTemplateObject; }
            set
            {
                // The field is written only through SetProperty, which receives the property both
                // as an expression and as an anonymous object.
                this.SetProperty(ref selectedMarketTradingHoursTemplateObject, value,
                    () => this.Get(() => SelectedMarketTradingHoursTemplateObject),
                    new { SelectedMarketTradingHoursTemplateObject });
            }
        }
    }
}
