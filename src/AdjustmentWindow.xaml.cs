/*
 * Backs a dialog that adjusts open trade quantities and cost basis for one ticker. The OK command
 * validates the bound AdjustmentModel. Only when it has no errors does it pass the model's fields,
 * with the session user's ID, to OpenTradeQueries.ApplyQuantityAdjustment and then refresh the
 * view. Otherwise it shows the errors. Cancel only refreshes the view.
 */
using PortfolioManager.Presenter.Trade.Adjustment.Universal;
using PortfolioManager.Validation.Validator.Presenter.Trade.Adjustment.Universal;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Collection.BindingList;

public sealed class AdjustmentDialogViewModel : PortfolioViewModelBase<IWindowDialog>
{
   private readonly AdjustmentModel _AdjustmentModel;
   private readonly ICommand _Ok;
   private readonly ICommand _Cancel;
   public AdjustmentDialogViewModel(IWindowDialog AdjustmentView, UserSession ApplicationController) : base(AdjustmentView, ApplicationController, false, true)
   {
      _AdjustmentModel = new AdjustmentModel();

      _Cancel = new RelayCommand(() => View.Refresh());

      _Ok = new RelayCommand(OkCommandExecute);
   }

   /// <summary>
   /// Read from the session on every get, so the list reflects the ticker collection as it is now
   /// rather than as it was at construction.
   /// </summary>
   public ReadOnlyCustomBindingList<StockTickerObject> StockTickerObjects => Session.GetStockTickers().GetTickers().DatabaseModelObjectCollection;

   public AdjustmentModel AdjustmentModel => _AdjustmentModel;

   public ICommand OkCommand => _Ok;

   public ICommand CancelCommand => _Cancel;

   private void OkCommandExecute()
   {
      // Validation runs against the model as it stands when OK is clicked.
      var adjustmentmodelvalidator = new AdjustmentModelValidator(AdjustmentModel);

      if (!adjustmentmodelvalidator.Errors.HasErrors)
      {
         OpenTradeQueries.ApplyQuantityAdjustment(Session.UserObject.TypeSafeUserObjectID, AdjustmentModel.SelectedStockTickerObject, AdjustmentModel.EffectiveDateTime, AdjustmentModel.QuantityRoundingType, AdjustmentModel.QuantityAdjustmentType, AdjustmentModel.QuantityAdjustmentPercentage, AdjustmentModel.CostBasisAdjustmentType, AdjustmentModel.CostBasisAdjustmentValue, AdjustmentModel.Description, AdjustmentModel.ApplyToAllUsers);
         View.Refresh();
      }
      else
      {
         // On this path nothing is written and the view is not refreshed.
         EntityValidator.ShowValidationErrors(View.GetDialogService(), adjustmentmodelvalidator.Errors);
      }
   }
}
