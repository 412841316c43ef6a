/*
 * Exposes a custom grid's columns as a filterable list of cached business models and pushes
 * parameter changes to every column. Callers can wrap a batch of SetParameter calls between
 * BeginParametersUpdate and EndParametersUpdate, which forward to each column in turn.
 */
using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

public sealed class CustomGridBinding : FilterableBusinessModelList<CustomGridColumn>
{
    private readonly CustomGridObject customGridObject;

    /// <summary>
    /// Holds the cached business models of the grid's columns, in column order.
    /// </summary>
    public CustomGridBinding(IBusinessModelState businessModelState, CustomGridObject customGridObject) : base(businessModelState)
    {
        this.customGridObject = customGridObject;
        // Sorts by Order before caching, so list position follows column order. For example,
        // columns with Order 3, 1, 2 are added as 1, 2, 3.
        AddBusinessModelRange(customGridObject.CustomGridColumnObjects.OrderBy(column => column.Order)
            .Select(column => businessModelState.BusinessModelCache.GetCustomGridColumn(businessModelState, column)).ToList());
    }

    public void BeginParametersUpdate()
    {
        foreach (CustomGridColumn businessModel in BusinessModels)
        {
            businessModel.BeginParameterUpdate();
        }
    }

    public void EndParametersUpdate()
    {
        foreach (CustomGridColumn businessModel in BusinessModels)
        {
            businessModel.EndParameterUpdate();
        }
    }

    public void SetParameter(string key, object value)
    {
        foreach (CustomGridColumn businessModel in BusinessModels)
        {
            // Writes the same key into every column, replacing any earlier value for that key.
            businessModel.Parameters[key] = value;
        }
    }

    public void FilterEnabledColumns(bool value)
    {
        // Keeps only columns whose IsEnabled equals value, so passing false selects the disabled
        // ones.
        AddFilter(businessModel => businessModel.IsEnabled == value);
    }
}
