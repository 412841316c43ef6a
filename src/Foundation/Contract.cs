/// <summary>
/// One entry of the formula engine's call stack: the function being called. The stack counts
/// entries by their function (ContractEqualityComparer), so a recursive call is found.
/// </summary>
public sealed class Contract
{
    private readonly FormulaValue function;

    public Contract(FormulaValue function)
    {
        this.function = function;
    }

    public FormulaValue GetFormulaValue() => function;
}
