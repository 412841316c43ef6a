using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Receives updated formula sets for a session.
/// </summary>
public interface IFormulaListener : IReferenceDataListener, IViewHost2 {
    void OnFormulasUpdated(UserSession unit, IPersistentObjectSet<FormulaObject> context);
}
