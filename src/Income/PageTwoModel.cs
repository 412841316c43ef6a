using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.Income.Common;
using PortfolioManager.Util.Binding;

/// <summary>
/// Second page of the income wizards: the open trades of the income's ticker held on the ex-income
/// date, each with the part of the income quantity assigned to it.
/// </summary>
public sealed class PageTwoModel<TListener> : SimpleBindableObject where TListener : IReferenceDataListener
{
    private readonly IIncomeWindow<TListener> window;
    private readonly IList<AssignedIncomeQuantityObject> storedAssignments;
    private readonly ICollection<OpenShareTradeObject> reinvestmentTrades;
    private DateTime exIncomeDate;
    private StockTickerObject selectedStockTickerObject;
    private Dictionary<TypeSafeObjectID<OpenTradeBaseObject>, AssignedIncomeQuantityModel> assignedIncomeQuantityModelsCache;
    private IReadOnlyList<AssignedIncomeQuantityModel> assignedIncomeQuantityModels;

    public PageTwoModel(IIncomeWindow<TListener> window, IList<AssignedIncomeQuantityObject> storedAssignments, ICollection<OpenShareTradeObject> reinvestmentTrades)
    {
        this.window = window;
        this.storedAssignments = storedAssignments;
        this.reinvestmentTrades = reinvestmentTrades;
        // An income that is already stored opens with its saved quantities.
        this.assignedIncomeQuantityModelsCache = storedAssignments.ToDictionary(
            a => a.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID,
            a => new AssignedIncomeQuantityModel(a.OpenTradeBaseObject, a.Quantity));
        this.assignedIncomeQuantityModels = Array.Empty<AssignedIncomeQuantityModel>();
    }

    public DateTime ExIncomeDate
    {
        get { return this.exIncomeDate; }
        set
        {
            if (this.SetProperty(ref this.exIncomeDate, value, () => this.ExIncomeDate)) this.LoadOpenTrades();
        }
    }

    public StockTickerObject SelectedStockTickerObject
    {
        get { return this.selectedStockTickerObject; }
        set
        {
            if (this.SetProperty(ref this.selectedStockTickerObject, value, () => this.SelectedStockTickerObject)) this.LoadOpenTrades();
        }
    }

    /// <summary>
    /// Every assignment the wizard saves on finish, keyed by open trade: the listed trades plus
    /// stored assignments of trades no longer listed, which carry zero so the save removes them.
    /// </summary>
    public IReadOnlyDictionary<TypeSafeObjectID<OpenTradeBaseObject>, AssignedIncomeQuantityModel> AssignedIncomeQuantityModelsCache
    {
        get { return this.assignedIncomeQuantityModelsCache; }
    }

    /// <summary>
    /// The listed trades, in the order the open-trade query returns them.
    /// </summary>
    public IReadOnlyList<AssignedIncomeQuantityModel> AssignedIncomeQuantityModels
    {
        get { return this.assignedIncomeQuantityModels; }
        private set { this.SetProperty(ref this.assignedIncomeQuantityModels, value, () => this.AssignedIncomeQuantityModels); }
    }

    private void LoadOpenTrades()
    {
        var cache = new Dictionary<TypeSafeObjectID<OpenTradeBaseObject>, AssignedIncomeQuantityModel>();
        var listed = new List<AssignedIncomeQuantityModel>();
        if (this.SelectedStockTickerObject != null)
        {
            // Trades bought by reinvesting this income cannot take part in it.
            foreach (var openTrade in OpenTradeQueries.GetOpenTradesForTicker(false, this.window.This.Session.UserObject, this.SelectedStockTickerObject, this.ExIncomeDate, false)
                .Where(t => !(t is OpenShareTradeObject share && this.reinvestmentTrades.Contains(share))))
            {
                var id = openTrade.TypeSafeOpenTradeBaseObjectID;
                // A trade listed before keeps the quantity entered for it.
                if (!this.assignedIncomeQuantityModelsCache.TryGetValue(id, out var model))
                {
                    model = new AssignedIncomeQuantityModel(openTrade, decimal.Zero);
                }
                cache[id] = model;
                listed.Add(model);
            }
        }

        foreach (var stored in this.storedAssignments)
        {
            var id = stored.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID;
            if (!cache.ContainsKey(id))
            {
                cache[id] = new AssignedIncomeQuantityModel(stored.OpenTradeBaseObject, decimal.Zero);
            }
        }

        this.assignedIncomeQuantityModelsCache = cache;
        this.AssignedIncomeQuantityModels = listed;
    }
}
