/*
 * Grid table view that swaps in TableViewRowDataBehavior as its view behavior by overriding the
 * factory method.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;

#region Sealed, internal and private types

public sealed class CustomTableView : DevExpress.Xpf.Grid.TableView
{
    #region Protected

    protected override DataViewBehavior CreateViewBehavior() => new TableViewRowDataBehavior(this);

    #endregion
}

#endregion
