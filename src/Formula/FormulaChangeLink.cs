/// <summary>
/// Stands where the property setters of the instrument formula selectors pass an anonymous
/// object holding the selected formula: SetProperty caches the property's name by this type, so
/// every setter that passes it names the same property (SelectedInstrumentFormulaObject).
/// </summary>
public sealed class FormulaChangeLink<T>
{
    public FormulaChangeLink(T selectedFormula)
    {
        SelectedFormula = selectedFormula;
    }

    /// <summary>
    /// The formula that was selected before the change.
    /// </summary>
    public T SelectedFormula { get; }
}
