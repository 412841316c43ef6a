/*
 * Dialog for recording a stock split on a chosen ticker. The form binds to a StockSplitModel and
 * to the session's ticker list. On Apply, the model is validated first. If it is valid, one
 * quantity adjustment is sent through OpenTradeQueries and the window closes. If not, the errors
 * are shown and the window stays open for correction.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.Trade.Adjustment.StockSplit;
using System.Windows;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Validation.Validator.UI.Window.Trade.Adjustment.StockSplit;

namespace Views
{
    [ViewName("NewStockSplit")]
    public sealed partial class NewStockSplitWindow : SessionWindowBase
    {
        private readonly global::PortfolioManager.UI.Window.Trade.Adjustment.StockSplit.StockSplitModel stockSplitModel;

        public NewStockSplitWindow(UserSession session) : base(session, false)
        {
            // The model is created before InitializeComponent, so it already exists when the XAML
            // is loaded and binds to StockSplitModel.
            this.stockSplitModel = new global::PortfolioManager.UI.Window.Trade.Adjustment.StockSplit.StockSplitModel();
            this.InitializeComponent();
        }

        private void OnApplyClick(object sender, global::System.Windows.RoutedEventArgs e)
        {
            global::PortfolioManager.Validation.Validator.UI.Window.Trade.Adjustment.StockSplit.StockSplitModelValidator validator = new global::PortfolioManager.Validation.Validator.UI.Window.Trade.Adjustment.StockSplit.StockSplitModelValidator(this.StockSplitModel);
            // The adjustment is applied only when validation reports no errors. Otherwise control
            // falls through to the error display.
            if (!validator.Errors.HasErrors)
            {
                // Quantity is scaled by NewQuantity/OriginalQuantity and cost basis by the
                // reciprocal, OriginalQuantity/NewQuantity, both as percentage adjustments. The
                // note is a resource format filled with the two quantities, and the
                // ApplyToAllUsers flag is passed through unchanged.
                OpenTradeQueries.ApplyQuantityAdjustment(this.Session.UserObject.TypeSafeUserObjectID, this.StockSplitModel.SelectedStockTickerObject, this.StockSplitModel.EffectiveDateTime, this.StockSplitModel.RoundingType, global::PortfolioManager.DatabaseModel.QuantityAdjustmentType.Percentage, this.StockSplitModel.NewQuantity / this.StockSplitModel.OriginalQuantity, global::PortfolioManager.DatabaseModel.CostBasisAdjustmentType.Percentage, this.StockSplitModel.OriginalQuantity / this.StockSplitModel.NewQuantity, string.Format(global::ResourceStrings.Lookup(-467648896), this.StockSplitModel.OriginalQuantity, this.StockSplitModel.NewQuantity), this.StockSplitModel.ApplyToAllUsers);
                // Closing happens only after the apply call returns. The return skips the error
                // display.
                this.Close();
                return;
            }
            ValidationDialogs.ShowErrors(this, validator.Errors);
        }

        private void OnCancelClick(object sender, global::System.Windows.RoutedEventArgs e)
        {
            // Cancel closes without validating or applying anything.
            this.Close();
        }

        public global::PortfolioManager.Collection.BindingList.ReadOnlyCustomBindingList<global::PortfolioManager.DatabaseModel.StockTickerObject> StockTickerObjects
        {
            get
            {
                // The ticker collection is read from the session on every get, not stored by the
                // window.
                return this.Session.GetStockTickers().GetTickers().DatabaseModelObjectCollection;
            }
        }

        public global::PortfolioManager.UI.Window.Trade.Adjustment.StockSplit.StockSplitModel StockSplitModel
        {
            get
            {
                return this.stockSplitModel;
            }
        }
    }
}
