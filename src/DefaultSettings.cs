/// <summary>
/// Holds shared defaults: a null formula mode and a label read from the resource strings.
/// </summary>
internal static class DefaultSettings {
    public static readonly FormulaValue DefaultMode = FormulaValue.Null;
    public static readonly string Label = ResourceStrings.Lookup(-467443948);
}
