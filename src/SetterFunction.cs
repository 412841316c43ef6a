/*
 * Wraps an action as a formula function: Invoke hands the action the value and the first array
 * element, then returns DefaultSettings.DefaultMode.
 */
using System;

internal sealed class SetterFunction : FunctionBase {
	private readonly Action<FormulaValue, FormulaValue> validationAction_;

	public SetterFunction(Context context, Action<FormulaValue, FormulaValue> action) : base(context, null, null, false) { validationAction_ = action; }

	public override FormulaValue Invoke(FormulaValue value, FormulaValue[] validateablePropertyValues) {
		validationAction_(value, FormulaArguments.GetElement(validateablePropertyValues, 0));
		return DefaultSettings.DefaultMode;
	}
}
