using System.Windows;
using System.Windows.Controls;
using System.Linq;
using PortfolioManager.DatabaseModel.Formula;

public sealed class DecimalParameterDescriptor : FormulaParameterBinder<PortfolioManager.DatabaseModel.Formula.DecimalParameterObject>
{
  public DecimalParameterDescriptor(FormulaScope scope, UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
      : base(scope, session, parameters)
  {
  }

  /// <summary>
  /// The title comes from the resource table rather than a literal string.
  /// </summary>
  public override string Title => ResourceStrings.Lookup(-467480022);
}
