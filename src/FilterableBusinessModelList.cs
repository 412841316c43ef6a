/*
 * Keeps an editable list of business models behind a read-only binding view and narrows it with
 * filters that wait until ApplyFilters runs. Each model's BusinessModelListMembershipCount is
 * raised when it enters the list and lowered when ApplyFilters or Restore takes it out.
 * CreateBackup pushes the current models and pending filters onto a stack, and Restore pops the
 * newest one back, so callers can filter tentatively and undo. Sorting acts on the same underlying
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using PortfolioManager.BusinessModel;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Util.Binding;

/// <summary>
/// List of business models that can be filtered, sorted, backed up and restored.
/// </summary>
public abstract class FilterableBusinessModelList<TBusinessModel> : BindableObject
    where TBusinessModel : IBusinessModelMember
{
    /// <summary>
    /// Filters waiting for the next ApplyFilters, which clears them afterwards, so each one is
    /// applied once.
    /// </summary>
    private readonly ResultList<FilterEntry> m_filters;
    /// <summary>
    /// Last in, first out: Restore undoes the most recent CreateBackup first.
    /// </summary>
    private readonly Stack<Snapshot> m_backups;
    private readonly CustomBindingList<TBusinessModel> m_businessModels;
    private readonly ReadOnlyCustomBindingList<TBusinessModel> m_readOnlyBusinessModels;
    private readonly IBusinessModelState m_businessModelState;

    protected FilterableBusinessModelList(IBusinessModelState businessModelState)
    {
        m_businessModelState = businessModelState;
        m_filters = new ResultList<FilterEntry>();
        m_backups = new Stack<Snapshot>();
        m_businessModels = new CustomBindingList<TBusinessModel>();
        m_readOnlyBusinessModels = new ReadOnlyCustomBindingList<TBusinessModel>(m_businessModels);
    }

    public ReadOnlyCustomBindingList<TBusinessModel> BusinessModels
    {
        get { return m_readOnlyBusinessModels; }
    }

    public IBusinessModelState BusinessModelState
    {
        get { return m_businessModelState; }
    }

    private static void UpdateListMemberShipCountFromAdded(IEnumerable<TBusinessModel> businessModels)
    {
        foreach (TBusinessModel item in businessModels)
        {
            TBusinessModel businessModel = item;
            businessModel.BusinessModelListMembershipCount = businessModel.BusinessModelListMembershipCount + 1;
        }
    }

    private static void UpdateListMemberShipCountFromRemoved(IEnumerable<TBusinessModel> businessModels)
    {
        foreach (TBusinessModel item in businessModels)
        {
            TBusinessModel businessModel = item;
            businessModel.BusinessModelListMembershipCount = businessModel.BusinessModelListMembershipCount - 1;
        }
    }

    protected void AddBusinessModelRange(IEnumerable<TBusinessModel> businessModels)
    {
        // Counts are raised before the models join the list.
        UpdateListMemberShipCountFromAdded(businessModels);
        m_businessModels.AddRange(businessModels);
    }

    protected void AddBusinessModel(TBusinessModel businessModel)
    {
        UpdateListMemberShipCountFromAdded(SequenceExtensions.ToSingleEnumerable(businessModel));
        m_businessModels.Add(businessModel);
    }

    protected void SortBy(string propertyName, ListSortDirection listSortDirection)
    {
        m_businessModels.ApplySort(propertyName, listSortDirection);
    }

    public void AddFilter(Func<TBusinessModel, bool> filter)
    {
        FilterEntry entry = new FilterEntry(filter);
        m_filters.Add(entry);
    }

    public void ApplyFilters()
    {
        // Example: with filters "price over 10" and "active", an inactive model priced 12 is
        // rejected and loses one membership. With no filters every model is accepted.
        FilterResult result = Filter(m_filters, m_businessModels);
        m_businessModels.ReplaceAll(result.GetAccepted());
        // Only rejected models are decremented; accepted ones stay in the list and keep their
        // count.
        UpdateListMemberShipCountFromRemoved(result.GetRejected());
        // After clearing, a second ApplyFilters with no new AddFilter calls keeps every model.
        m_filters.Clear();
    }

    private static FilterResult Filter(IReadOnlyList<FilterEntry> actualFilter, IEnumerable<TBusinessModel> businessModels)
    {
        FilterResult result = new FilterResult();
        foreach (TBusinessModel businessModel in businessModels)
        {
            bool accepted = true;
            foreach (FilterEntry filter in actualFilter)
            {
                // Stops at the first failing predicate, so later filters are not run for that
                // model.
                if (!filter.GetPredicate()(businessModel))
                {
                    accepted = false;
                    break;
                }
            }

            if (accepted)
            {
                result.GetAccepted().Add(businessModel);
            }
            else
            {
                result.GetRejected().Add(businessModel);
            }
        }
        return result;
    }

    public void CreateBackup()
    {
        // Stores the current models together with the filters not yet applied.
        Snapshot snapshot = new Snapshot(m_businessModels, m_filters);
        m_backups.Push(snapshot);
    }

    public void Restore()
    {
        // With no backup on the stack the call does nothing.
        if (m_backups.Count > 0)
        {
            Snapshot snapshot = m_backups.Pop();
            // Current members are decremented before the list is replaced; in the other order the
            // snapshot's models would be decremented instead. A model in both lists ends with its
            // count unchanged (minus 1, then plus 1).
            UpdateListMemberShipCountFromRemoved(BusinessModels);
            UpdateListMemberShipCountFromAdded(snapshot.BusinessModels);
            m_businessModels.ReplaceAll(snapshot.BusinessModels);
            m_filters.Clear();
            // Pending filters come back too, so a later ApplyFilters reapplies what was queued at
            // backup time.
            m_filters.AddRange(snapshot.GetSnapshotFilters());
        }
    }

    public void DoNothing()
    {
    }

    protected override void OnTransitionFromThread(Dispatcher oldDispatcher, ConditionalWeakTable<IDispatcherBinding, object> eventListenerCollection)
    {
        base.OnTransitionFromThread(oldDispatcher, eventListenerCollection);
        // Every listed model is rebound to the old dispatcher along with the list itself.
        foreach (TBusinessModel businessModel in BusinessModels)
        {
            businessModel.BindDispatcher(oldDispatcher, eventListenerCollection);
        }
    }

    /// <summary>
    /// Pairs the saved models with the filters that were pending when the backup was taken.
    /// </summary>
    private sealed class Snapshot
    {
        private readonly ResultList<TBusinessModel> m_businessModels;
        private readonly ResultList<FilterEntry> m_filters;

        public Snapshot(IEnumerable<TBusinessModel> businessModels, IEnumerable<FilterEntry> filters)
        {
            m_businessModels = EnumerableExtensions.ToBufferedList(businessModels);
            m_filters = EnumerableExtensions.ToBufferedList(filters);
        }

        public ResultList<TBusinessModel> BusinessModels
        {
            get { return m_businessModels; }
        }

        public ResultList<FilterEntry> GetSnapshotFilters()
        {
            return m_filters;
        }
    }

    private sealed class FilterEntry
    {
        private readonly Func<TBusinessModel, bool> m_predicate;

        public FilterEntry(Func<TBusinessModel, bool> predicate)
        {
            m_predicate = predicate;
        }

        public Func<TBusinessModel, bool> GetPredicate()
        {
            return m_predicate;
        }
    }

    /// <summary>
    /// Splits one pass over the models into those passing every filter and those failing at least
    /// one.
    /// </summary>
    public sealed class FilterResult
    {
        private readonly ResultList<TBusinessModel> m_rejectedBusinessModels;
        private readonly ResultList<TBusinessModel> m_acceptedBusinessModels;

        public FilterResult()
        {
            m_rejectedBusinessModels = new ResultList<TBusinessModel>();
            m_acceptedBusinessModels = new ResultList<TBusinessModel>();
        }

        public ResultList<TBusinessModel> GetRejected()
        {
            return m_rejectedBusinessModels;
        }

        public ResultList<TBusinessModel> GetAccepted()
        {
            return m_acceptedBusinessModels;
        }
    }
}
