using PortfolioManager.DatabaseModel;

/// <summary>
/// Edits one custom grid (the set's current grid) with its columns; the changes of both are
/// logged.
/// </summary>
public sealed class CustomGridViewModel : ColumnEditorBase<ICustomGridColumnObserver>
{
    private readonly IPersistentObjectSet<CustomGridObject> customGrids;
    private readonly ModelChangeLogger<CustomGridObject> changeLogger;

    public CustomGridViewModel(ICustomGridColumnObserver view, UserSession session, IPersistentObjectSet<CustomGridObject> customGrids)
        : base(view, session, customGrids.GetSession(), customGrids.Current())
    {
        this.customGrids = customGrids;
        changeLogger = CustomGridListController.CreateCustomGridCollection(Session.UserObject, customGrids, CustomGridObject, GetColumnService().GetGridCollection());
    }

    public override string Title => "Edit Custom Grid";
}
