using PortfolioManager.DatabaseModel;

/// <summary>
/// Edits a stored brokerage fee formula: the twin of BrokerageFormulaView (which makes a new one)
/// over the formula the persistent set holds, with the same title.
/// </summary>
public sealed class BrokerageFormulaEditor : EditorBase<EditorContext>
{
    public BrokerageFormulaEditor(EditorContext view, UserSession session, IPersistentObjectSet<BrokerageFormulaObject> formulas)
        : base(view, session, formulas.GetSession(), formulas.Current())
    {
    }

    public override string Title
    {
        get
        {
            return ResourceStrings.Lookup(-467473861);
        }
    }
}
