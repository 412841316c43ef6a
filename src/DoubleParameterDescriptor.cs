/*
 * Describes double-valued parameter objects for the parameter editor: the base class does the
 * work, and this type only passes its constructor arguments up and supplies the title "Double".
 */
using System;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Formula;

public sealed class DoubleParameterDescriptor : ParameterObjectViewModel<DoubleParameterObject>
{
  public DoubleParameterDescriptor(IParameterEditor editor, UserSession session, IObjectCollection<ParameterBaseObject> parameters)
    : base(editor, session, parameters)
  {
  }

  public override string Title
  {
    get
    {
      return "Double";
    }
  }
}
