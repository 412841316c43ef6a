using System;

using PortfolioManager.DatabaseModel;

/// <summary>
/// Mapper between custom grid objects and their corresponding selectable objects
/// </summary>
public sealed class CustomGridRowsBinder
{
    private readonly CustomGridListController _customGridListController;
    private readonly WeakEventListener<EventArgs> _eventHandler;
    private readonly ObservableRangeCollection<IPluginInfo> _selectableCustomGridObjects;

    /// <summary>
    /// Constructor for the mapper
    /// </summary>
    /// <param name="userDataHolder">User data holder.</param>
    public CustomGridRowsBinder(UserDataHolder userDataHolder)
    {
        this._customGridListController = userDataHolder.GetCustomGridController();
        // The handler is held in a field so the weak listener stays alive as long as this binder.
        this._eventHandler = new WeakEventListener<EventArgs>(new EventHandler<EventArgs>(EventHandler));
        this._selectableCustomGridObjects = new ObservableRangeCollection<IPluginInfo>();

        // The list is filled before the listener is added, so the first snapshot exists before any
        // change event arrives.
        SelectableCustomGridObjectCollectionPopulator();
        WeakEventManagerBase<EventBinding, DataSourceBase>.AddListener(this._customGridListController, this._eventHandler);
    }


    /// <summary>
    /// Gets the selectable custom grid objects.
    /// </summary>
    /// <value>
    /// The selectable custom grid objects.
    /// </value>
    public ObservableRangeCollection<IPluginInfo> SelectableCustomGridObjects => this._selectableCustomGridObjects;

    private void EventHandler(object sender, EventArgs e)
    {
        SelectableCustomGridObjectCollectionPopulator();
    }

    private void SelectableCustomGridObjectCollectionPopulator()
    {
        // Each change rebuilds the whole list, so removed grid views drop out and none appear
        // twice.
        this._selectableCustomGridObjects.Clear();

        foreach (CustomGridObject item in this._customGridListController.GetGridViews().DatabaseModelObjectCollection)
        {
            this._selectableCustomGridObjects.Add(new CustomGridItemModel(item));
        }
    }
}
