/*
 * Editor for trade group union parameter objects; all behavior comes from the generic base, and
 * only the title, a resource string, is set here.
 */
using PortfolioManager.DatabaseModel.Formula;

public sealed class TradeGroupUnionParameterEditor : ParameterObjectViewModel<TradeGroupUnionParameterObject>
{
    public TradeGroupUnionParameterEditor(IParameterEditor editor, UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        : base(editor, session, parameters)
    {
    }

    public override string Title
    {
        get
        {
            return ResourceStrings.Lookup(-467480078);
        }
    }
}
