/*
 * A grid cell that passes data-change handling to its base only while its column is visible.
 */
using DevExpress.Xpf.Grid;

public sealed class VisibleColumnGridCellData : EditGridCellData
{
	public VisibleColumnGridCellData(RowData rowData)
		: base(rowData)
	{
	}

	protected override void OnDataChanged()
	{
		if (Column.Visible)
		{
			base.OnDataChanged();
		}
	}
}
