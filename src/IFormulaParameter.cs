using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;

public interface IFormulaParameter
{
    TypeSafeObjectID<ParameterBaseObject> TypeSafeParameterBaseObjectID { get; }
    FormulaObject FormulaObject { get; set; }
    string Name { get; set; }
    string Description { get; set; }
    object DefaultValueAsObject { get; }
}
