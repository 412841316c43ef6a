/// <summary>
/// Invokes a function on a target value with an array of argument values.
/// </summary>
internal interface IFunctionInvoker {
    FormulaValue Invoke(FormulaValue target, FormulaValue[] arguments);
}
