using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Receives updated formula sets for a session.
/// </summary>
public interface IFormulaListener : IReferenceDataListener, IView {
    void ShowFormulaEditor(UserSession unit, IPersistentObjectSet<FormulaObject> context);
    // The formulas presenter asks for the window's dialog service under this name.
    IMessageDialogService GetWindow() => GetDialogService();
}
