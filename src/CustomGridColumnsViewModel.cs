using PortfolioManager.DatabaseModel;

/// <summary>
/// Column chooser view model; the base receives the items, selection and current column taken from
/// the same collection.
/// </summary>
public sealed class CustomGridColumnsViewModel : CustomGridColumnEditorBase<ICustomGridColumnsView>
{
    private readonly IPersistentObjectSet<CustomGridColumnObject> columns;

    public CustomGridColumnsViewModel
        (ICustomGridColumnsView view
         , UserSession session
         , IReadOnlyModelCollection<CustomGridColumnObject, CustomGridColumnObject> columns)
        : base(view, session, columns.GetSession(), columns.GetModels(), columns.Current())
    {
        // The collection is also kept here, apart from what the base was given.
        this.columns = columns;
    }

    public override string Title
    {
        get
        {
            // Always returns the fixed text "Title".
            return "Title";
        }
    }
}
