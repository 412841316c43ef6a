using DevExpress.Xpf.Grid;

/// <summary>
/// Row data whose cells are created as VisibleColumnGridCellData.
/// </summary>
public sealed class GridRowData : RowData
{
    /// <summary>
    /// The row data the table view behaviour builds (TableViewRowDataBehavior). The stand-in row
    /// data takes only the tree builder and the MRU-cache flag; the two further flags its callers
    /// pass have no counterpart there.
    /// </summary>
    public GridRowData(DevExpress.Xpf.Grid.Native.DataTreeBuilder treeBuilder, bool allowMRUCache, bool firstFlag, bool secondFlag)
        : base(treeBuilder, allowMRUCache)
    {
    }

    protected override GridColumnData CreateGridCellDataCore()
    {
        return new VisibleColumnGridCellData(this);
    }
}
