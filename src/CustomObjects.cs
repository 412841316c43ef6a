using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

/// <summary>
/// Keeps a value of type T with a stack of earlier values, so nested BeginEdit calls can each be
/// cancelled in reverse order.
/// </summary>
public sealed class UndoableValue<T> : IEditableObject where T : struct
{
    protected T CurrentValue;
    // The stack of original values
    private readonly Stack<T> _stack = new Stack<T>();
    private readonly ReaderWriterLockWrapper _lockWrapper = new ReaderWriterLockWrapper();

    public UndoableValue(T item)
    {
        CurrentValue = item;
    }

    /// <summary>
    /// Returns a read lock scope. No member shown here takes it; the edit methods use the write
    /// scope.
    /// </summary>
    protected IDisposable CreateUndoScope()
    {
        return this._lockWrapper.AcquireReadLock();
    }

    protected IDisposable CreateEditScope()
    {
        return this._lockWrapper.AcquireWriteLock();
    }

    #region IEditableObject Members
    // Make a copy of original value to the stack
    public void BeginEdit()
    {
        using (CreateEditScope())
        {
            this._stack.Push(this.CurrentValue);
        }
    }

    // Remove the copy (edit)
    public void EndEdit()
    {
        using (CreateEditScope())
        {
            // Keeps the edited value and drops the saved copy. If no BeginEdit came first,
            // Stack.Pop throws InvalidOperationException.
            this._stack.Pop();
        }
    }

    // Return original value from the stack
    public void CancelEdit()
    {
        using (CreateEditScope())
        {
            // Restores the value saved by the latest BeginEdit. This throws on an empty stack just
            // as EndEdit does.
            this.CurrentValue = this._stack.Pop();
        }
    }
    #endregion
}

public sealed class TableViewRowDataBehavior
  : DevExpress.Xpf.Grid.GridTableViewBehavior
{
    public TableViewRowDataBehavior(DevExpress.Xpf.Grid.TableView view)
        : base(view)
    {
    }

    /// <summary>
    /// Every row the grid builds becomes a GridRowData and is built with both extra flags set to
    /// true.
    /// </summary>
    protected override DevExpress.Xpf.Grid.RowData CreateRowDataCore(DevExpress.Xpf.Grid.Native.DataTreeBuilder builder, bool allowMRUCache)
    {
        return new GridRowData(builder, allowMRUCache, true, true);
    }
}
