/*
 * Wraps a nested XPO unit of work that starts on a new unit of work created by the parent session
 * and copies that unit's property-modification tracking setting. HasChanges always reports true,
 * and Refresh commits the base's unit of work after checking disposal.
 */
using DevExpress.Xpo;
using System;

public sealed class UnitOfWorkScope : PersistenceContextBase, INestedSession, IDataSession, IDisposable
{
    public UnitOfWorkScope(IDataSession parent) : base(BeginTrackedNestedUnitOfWork(parent.CreateUnitOfWork()))
    {
    }

    public override bool HasChanges()
    {
        return true;
    }

    static NestedUnitOfWork BeginTrackedNestedUnitOfWork(UnitOfWork unitOfWork)
    {
        NestedUnitOfWork nestedUnitOfWork = unitOfWork.BeginNestedUnitOfWork();
        // Copied by hand so the nested unit tracks property changes exactly as its outer unit
        // does.
        nestedUnitOfWork.TrackPropertiesModifications = unitOfWork.TrackPropertiesModifications;
        return nestedUnitOfWork;
    }

    public override void Refresh()
    {
        ThrowIfDisposed();
        CreateUnitOfWork().CommitChanges();
    }

    public NestedUnitOfWork CreateNestedUnitOfWork()
    {
        ThrowIfDisposed();
        // The cast holds because the base was constructed with the NestedUnitOfWork built above.
        return (NestedUnitOfWork)CreateUnitOfWork();
    }
}
