using System;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Formula;

public sealed class DoubleParameterDescriptor : ParameterObjectViewModel<DoubleParameterObject>
{
  /// <summary>
  /// A fixed display title for double-valued parameters.
  /// </summary>
  public override string Title
  {
    get
    {
      return "Double";
    }
  }
}
