using System;
using DevExpress.Xpo;

public sealed class XpoSessionCommitter : PersistenceContextBase
{
  /// <summary>
  /// The UnitOfWork is created here and given to the base, with property-change tracking set from
  /// the argument.
  /// </summary>
  public XpoSessionCommitter(bool trackPropertiesModifications) : base(new UnitOfWork { TrackPropertiesModifications = trackPropertiesModifications }) { }

  public override Boolean HasChanges()
  {
    // This always reports no pending changes, whatever the unit of work holds.
    return false;
  }

  public override void Refresh()
  {
    // Refresh only does work inside an active transaction; otherwise it returns without doing
    // anything.
    ThrowIfDisposed();
    if (CreateUnitOfWork().InTransaction)
    {
      // purge deleted items physically
      CreateUnitOfWork().PurgeDeletedObjects();
      // The commit runs after the purge, so the purge is committed together with the other pending
      // changes.
      CreateUnitOfWork().CommitChanges();
    }
  }
}
