/// <summary>
/// Reference-data view with a formula key getter, a text setter, and a bool-returning text read.
/// </summary>
public interface IFormulaDocument : IReferenceDataListener, IView {
    string GetFormulaKey();
    void SetFormulaText(string key);
    bool TryGetFormulaText(out string key);
}
