/*
 * Static helpers that work on an income window's model. They set the page-one market to the user's
 * default ordinary market, recompute the income quantity for the ticker as of the ex-income date,
 * and share that quantity out over the page-two assigned lines in order.
 */
using DevExpress.Xpf.Editors;
using PortfolioManager.Collection;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.Trade.Common;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Collection.ObjectModel;
using PortfolioManager.Presenter.Common.BaseObjectLongComboBox;
using PortfolioManager.Presenter.Income.Common;
using PortfolioManager.Util;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using System;
using System.Linq;

public static class IncomeWindowHelper
{
    public static void ApplyDefaultMarket<ViewT>(IIncomeWindow<ViewT> incomePageModel) where ViewT : IReferenceDataListener
    {
        incomePageModel.IncomeWindowPageOneModel.SelectedMarketObject = incomePageModel.This.Session.UserObject.DefaultOrdinaryMarketObject;
    }

    public static void UpdateIncomeQuantity<ViewT>(IIncomeWindow<ViewT> incomePageModel) where ViewT : IReferenceDataListener
    {
        IncomeBaseObject incomeBaseObject;

        incomeBaseObject = incomePageModel.IncomeBaseObject;

        // The quantity is recalculated only when the ticker passes validation through the view's
        // dialog service. Otherwise the current quantity stays as it is.
        if (EntityValidator.ValidateEntity(incomePageModel.This.View.GetDialogService(), incomeBaseObject.StockTickerObject))
        {
            incomeBaseObject.Quantity = OpenTradeQueries.CalculateRemainingQuantity(false, incomePageModel.This.Session.UserObject, incomeBaseObject.StockTickerObject, incomeBaseObject.ExIncomeDate);
        }
    }

    public static void AllocateQuantities<ViewT>(IIncomeWindow<ViewT> incomePageModel) where ViewT : IReferenceDataListener
    {
        // This is the amount still to hand out. It starts at the income quantity and shrinks as
        // each line takes its share.
        decimal correctionAmount = incomePageModel.IncomeBaseObject.Quantity;
        foreach (AssignedIncomeQuantityModel assignedIncomeQuantityModel in incomePageModel.IncomeWindowPageTwoModel.AssignedIncomeQuantityModels)
        {
            // Once nothing remains, later lines keep whatever quantities they already had and are
            // not set to zero.
            if (correctionAmount <= decimal.Zero)
            {
                break;
            }
            // Each line takes the lesser of the amount left and its unsold open quantity. For
            // example, 150 spread over lines with 100 and 80 unsold gives 100, then 50.
            assignedIncomeQuantityModel.Quantity = Math.Min(correctionAmount, assignedIncomeQuantityModel.OpenTradeBaseObject.CurrentOpenTradeQuantityObject.QuantityUnsold);
            correctionAmount -= assignedIncomeQuantityModel.Quantity;
        }
    }
}
