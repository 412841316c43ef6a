using System.Linq;
using PortfolioManager.DatabaseModel.Formula;

public sealed class TradeGroupUnionsOperation : FormulaParameterBinder<TradeGroupUnionsParameterObject>
{
    public TradeGroupUnionsOperation(FormulaScope scope, UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
        : base(scope, session, parameters)
    {
    }

    public override string Title
    {
        get
        {
            return ResourceStrings.Lookup(-467479684);
        }
    }
}
