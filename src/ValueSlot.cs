/// <summary>
/// Holds a formula value together with set and read-only flags.
/// </summary>
internal sealed class ValueSlot {
    public FormulaValue Value;
    public bool IsSet;
    public bool IsReadOnly;
}
