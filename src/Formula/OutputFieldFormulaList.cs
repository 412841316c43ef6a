using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;

/// <summary>
/// The output fields of one instrument formula, loaded on first use in their order. A new field
/// is made for the instrument formula as the creating unit of work sees it, after the last one.
/// </summary>
public sealed class OutputFieldFormulaList : DataSourceBase
{
    private readonly DeferredValue<IObjectCollection<OutputFieldFormulaObject>> outputFields;

    public OutputFieldFormulaList(IDataSession dataSession, bool isAdmin, InstrumentFormulaObject instrumentFormulaObject) : base(dataSession, isAdmin)
    {
        outputFields = new DeferredValue<IObjectCollection<OutputFieldFormulaObject>>(() =>
        {
            var collection = dataSession.GetCollection<OutputFieldFormulaObject>(unitOfWork => new XPQuery<OutputFieldFormulaObject>(unitOfWork).TransformExpression(o => o.InstrumentFormulaObject == GetObjectInSession(unitOfWork, instrumentFormulaObject)));
            collection.RegisterCollection(typeof(OutputFieldFormulaObject), new ObjectListFactory<OutputFieldFormulaObject>((unitOfWork, list, arguments) => new OutputFieldFormulaObject(unitOfWork)
            {
                InstrumentFormulaObject = GetObjectInSession(unitOfWork, instrumentFormulaObject),
                Order = list.Count == 0 ? 0 : list.Max(o => o.Order) + 1
            }));
            collection.Sort(nameof(OutputFieldFormulaObject.Order), ListSortDirection.Ascending);
            return collection;
        });
    }

    /// <summary>
    /// The instrument formula's output fields (the editors and the change logger read them under
    /// this name).
    /// </summary>
    public IObjectCollection<OutputFieldFormulaObject> GetParameters() => outputFields.Value;

    /// <summary>
    /// The set the "new output field" window adds to.
    /// </summary>
    public IObjectSet<OutputFieldFormulaObject> CreateQuery()
    {
        return GetDataSession().CreateQuery<OutputFieldFormulaObject>(GetParameters());
    }

    /// <summary>
    /// The one field an "edit output field" window changes.
    /// </summary>
    public IReadOnlyModelCollection<OutputFieldFormulaObject, OutputFieldFormulaObject> MatchItem(OutputFieldFormulaObject outputField)
    {
        return GetDataSession().GetChildCollection<OutputFieldFormulaObject, OutputFieldFormulaObject>(GetParameters(), outputField);
    }

    public override void Refresh()
    {
        // Refreshing only an already-loaded collection avoids forcing a load; listeners are told
        // either way.
        if (outputFields.IsValueCreated())
        {
            GetParameters().Refresh();
        }

        RaiseRefreshed(this, EventArgs.Empty);
    }
}
