using System.Windows;
using System.Windows.Controls;
using System.Linq;

public sealed class DecimalParameterDescriptor : FormulaParameterBinder<PortfolioManager.DatabaseModel.Formula.DecimalParameterObject>
{
  /// <summary>
  /// The title comes from the resource table rather than a literal string.
  /// </summary>
  public override string Title => ResourceStrings.Lookup(-467480022);
}
