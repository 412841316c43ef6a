using PortfolioManager.DatabaseModel.Formula;
using System;

/// <summary>Wizard page for editing a formula.</summary>
public sealed class FormulaEditorPage : FormulaEditorBase<FormulaEditorModel>
{
 /// <summary>The formula collection.</summary>
 private readonly IObjectCollection<FormulaObject> _formulas;

 /// <summary>Initializes a new instance of the <see cref="FormulaEditorPage"/> class.</summary>
 /// <param name="model">The model.</param>
 /// <param name="session">The user session.</param>
 /// <param name="formulas">The formula collection.</param>
 public FormulaEditorPage(FormulaEditorModel model, UserSession session, IObjectCollection<FormulaObject> formulas)
  : base(model, session, formulas.GetSession(), GetFormula(formulas))
 {
  // The formula passed to the base is looked up with no keys before this field is set, because a
  // static helper runs inside the base call.
  _formulas = formulas;
 }

 /// <summary>Gets the title.</summary>
 public override string Title => ResourceStrings.Lookup(-467479919);

 /// <summary>Gets the formula from the collection.</summary>
 /// <param name="formulas">The formula collection.</param>
 /// <returns>The formula.</returns>
 private static FormulaObject GetFormula(IObjectCollection<FormulaObject> formulas)
  => formulas.GetByKeys<FormulaObject>(Array.Empty<object>());
}
