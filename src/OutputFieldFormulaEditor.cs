/*
 * Adapts a collection of output field formula objects to the hierarchy wrapper base for an
 * OutputObject root. The session, backing collection and starting formula all come from that one
 * collection.
 */
using PortfolioManager.DatabaseModel;

// ReSharper disable once CheckNamespace
public sealed class OutputFieldFormulaEditor : DistinctSortedTypeHierarchyWrapper<OutputObject>
{
    private readonly IObjectCollection<OutputFieldFormulaObject> formulaFields;

    public OutputFieldFormulaEditor(OutputObject root, UserSession userSession, IObjectCollection<OutputFieldFormulaObject> fields)
    : base(root,
           userSession,
           fields.GetSession(),
           fields.DatabaseModelObjectCollection,
           GetRootFormula(fields))
    {
        formulaFields = fields;
    }

    public override string Title => ResourceStrings.Lookup(-467481949);

    /// <summary>
    /// Static because its result feeds the base constructor call; GetByKeys is called here with no
    /// key arguments.
    /// </summary>
    private static OutputFieldFormulaObject GetRootFormula(IObjectCollection<OutputFieldFormulaObject> fields)
    {
        return fields.GetByKeys<OutputFieldFormulaObject>();
    }
}
