/*
 * Column editor for custom grids. It opens on the grid that GetByKeys returns for an empty key,
 * then builds a change logger from the user, the collection, the current grid and the column
 * service's grids.
 */
using System;
using PortfolioManager.DatabaseModel;

public sealed class CustomGridView : ColumnEditorBase<ICustomGridView>
{
    private readonly IObjectCollection<CustomGridObject> customGrids;
    private readonly ModelChangeLogger<CustomGridObject> changeLogger;

    public CustomGridView(ICustomGridView view, UserSession session, IObjectCollection<CustomGridObject> customGrids)
        : base(view, session, customGrids.GetSession(), GetDefaultGrid(customGrids))
    {
        this.customGrids = customGrids;
        // This runs after the base constructor, so Session and CustomGridObject already hold the
        // values passed to the base.
        changeLogger = CustomGridListController.CreateCustomGridCollection(Session.UserObject, customGrids, CustomGridObject, GetColumnService().GetGridCollection());
    }

    public override string Title
    {
        get { return ResourceStrings.GetMessage(-467477159); }
    }

    private static CustomGridObject GetDefaultGrid(IObjectCollection<CustomGridObject> customGrids)
    {
        return customGrids.GetByKeys<CustomGridObject>(Array.Empty<object>());
    }
}
