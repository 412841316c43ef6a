using System;

public sealed class XpoSessionCommitter : PersistenceContextBase
{
  /// <summary>
  /// Always reports no changes.
  /// </summary>
  public override Boolean HasChanges()
  {
    return false;
  }

  public override void Refresh()
  {
    ThrowIfDisposed();
    // Deleted objects are purged and committed only while a transaction is open; otherwise nothing
    // happens.
    if (CreateUnitOfWork().InTransaction)
    {
      // purge deleted items physically
      CreateUnitOfWork().PurgeDeletedObjects();
      CreateUnitOfWork().CommitChanges();
    }
  }
}
