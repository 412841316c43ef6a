using System.Linq;
using PortfolioManager.DatabaseModel.Formula;

public sealed class TradeGroupUnionsOperation : FormulaParameterBinder<TradeGroupUnionsParameterObject>
{
    public override string Title
    {
        get
        {
            return ResourceStrings.Lookup(-467479684);
        }
    }
}
