/*
 * Supplies name-producing delegates for property notifications: each method passes a lambda over
 * one property to Get, which asks the notifier for that property's name. The six Count methods
 * build the same expression and are each used at a different call site; the last three serve the
 * sort property setters.
 */
using System.ComponentModel;
using System.Linq.Expressions;

namespace PortfolioManager.Collection.BindingList
{
    public sealed partial class CustomBindingList<T> : CustomBindingListBaseCollection<T>
    {
        private string CountPropexpr()
        {
            return Get(()=> Count);
        }
        private string CountListChange()
        {
            return Get(()=> Count);
        }
        private string Countadd()
        {
            return Get(()=> Count);
        }
        private string CountInsert()
        {
            return Get(()=> Count);
        }
        private string CountRemoveAt()
        {
            return Get(()=> Count);
        }
        private string CountAddNew()
        {
            return Get(()=> Count);
        }
        private string SortPropertyGetExpr()
        {
            return Get(()=> SortProperty);

        }
        private string SortDirectionGetExpr()
        {
            return Get(()=> SortDirection);

        }
        private string SortMethodTypeGetExpr()
        {
            return Get(()=> SortMethodType);
        }
    }
}
