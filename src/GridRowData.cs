using DevExpress.Xpf.Grid;

/// <summary>
/// Row data whose cells are created as VisibleColumnGridCellData.
/// </summary>
public sealed class GridRowData : RowData
{
    protected override GridColumnData CreateGridCellDataCore()
    {
        return new VisibleColumnGridCellData(this);
    }
}
