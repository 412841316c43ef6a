/*
 * Popup window that moves trades from one ticker to another. The form binds to a TickerChangeModel
 * and to the session's cached ticker list; on submit the model is validated, and only when it has
 * no errors are the chosen changes applied and the window closed, otherwise the errors are shown
 * and the window stays open for correction.
 */
using System.Windows;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.BasePopup;
using PortfolioManager.UI.Window.Trade.Adjustment.TickerChange;
using PortfolioManager.Validation.Validator.UI.Window.Trade.Adjustment.TickerChange;

namespace Views
{
    [ViewName("TickerChange")]
    public sealed partial class TickerChangeWindow : BasePopupWindow
    {
        private readonly TickerChangeModel _tickerChangeModel;

        public TickerChangeWindow(UserSession userSession) : base(userSession, false)
        {
            // Created before InitializeComponent so that bindings to TickerChangeModel set up
            // while the markup loads find an object rather than null.
            this._tickerChangeModel = new TickerChangeModel();
            this.InitializeComponent();
        }

        public TickerChangeModel TickerChangeModel
        {
            get => this._tickerChangeModel;
        }

        public ReadOnlyCustomBindingList<TickerBaseObject> TickerBaseObjects
        {
            get => Session.GetTickerCache().GetTickers().DatabaseModelObjectCollection;
        }

        private void SubmitButton_OnClick(object sender, RoutedEventArgs e)
        {
            TickerChangeModelValidator validator =
                new TickerChangeModelValidator(this.TickerChangeModel);
            if (!validator.Errors.HasErrors)
            {
                // The changes run under the signed-in user's ID; the window closes only after both
                // steps of ApplyTickerChange have returned.
                ApplyTickerChange(
                    Session.UserObject.TypeSafeUserObjectID, this.TickerChangeModel);
                this.Close();
            }
            else
            {
                ValidationDialogs.ShowErrors(this, validator.Errors);
                return;
            }
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private static void ApplyTickerChange(
            TypeSafeObjectID<UserObject> userID,
            TickerChangeModel tickerChangeModel)
        {
            // The two flags are independent, so open trades, closed trades, both or neither may be
            // updated; each call receives the same from ticker, to ticker, effective date and
            // all-users choice.
            if (tickerChangeModel.IncludeOpenTrades)
                OpenTradeQueries.ReassignTickerFromDate(userID,
                    (TickerKey) tickerChangeModel.SelectedFromTickerBaseObject,
                    (TickerKey) tickerChangeModel.SelectedToTickerBaseObject,
                    tickerChangeModel.EffectiveDateTime,
                    tickerChangeModel.ApplyToAllUsers);
            if (tickerChangeModel.IncludeClosedTrades)
                ClosedTradesProvider.UpdateTickerForClosedTrades(userID,
                    (TickerKey) tickerChangeModel.SelectedFromTickerBaseObject,
                    (TickerKey) tickerChangeModel.SelectedToTickerBaseObject,
                    tickerChangeModel.EffectiveDateTime,
                    tickerChangeModel.ApplyToAllUsers);
        }
    }
}
