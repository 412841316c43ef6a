/// <summary>
/// Supplies an expression definition and a formula value.
/// </summary>
internal interface IExpressionSource {
	ExpressionDefinition GetDefinition();
	FormulaValue GetValue();
}
