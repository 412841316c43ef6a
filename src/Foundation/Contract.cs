/// <summary>
/// One entry of the formula engine's call stack: the function being called. The stack counts
/// entries by their function (ContractEqualityComparer), so a recursive call is found.
/// </summary>
public sealed class Contract
{
    private readonly FormulaValue function;

    private readonly DateSpan span;

    public Contract(FormulaValue function, DateSpan span = null)
    {
        this.function = function;
        this.span = span;
    }

    public FormulaValue GetFormulaValue() => function;

    /// <summary>
    /// Where in the formula's text the call stands.
    /// </summary>
    public DateSpan GetSpan() => span;
}
