/*
 * Builds a filterable list of watch list view models. The constructor loads one model from the
 * business model cache for each watch list object in the session. Each filter method adds one
 * predicate through AddFilter.
 */
using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public sealed class WatchListFilterBuilder : FilterableBusinessModelList<WatchListViewModel>
{
   public void FilterByWatchListIds(TypeSafeObjectID<WatchListObject>[] watchlistobjectnames)
   {
      // The predicate is true only when the row's watch list ID is in the array, so an empty array
      // makes it false for every row.
      AddFilter(backreference => watchlistobjectnames.Contains(backreference.WatchListObject.TypeSafeWatchListObjectID));
   }

   public void FilterByNames(string[] names)
   {
      AddFilter(backreference => names.Contains(backreference.Name));
   }

   /// <summary>
   /// Rows come from the business model cache for each watch list of the state's user.
   /// </summary>
   public WatchListFilterBuilder(IBusinessModelState BusinessModelState) : base(BusinessModelState)
   {
      // ToList runs every cache lookup once, here at construction.
      AddBusinessModelRange(BusinessModelState.Session.GetCurrencies().GetWatchLists().DatabaseModelObjectCollection
         .Select(profile => BusinessModelState.BusinessModelCache.GetWatchList(BusinessModelState, profile)).ToList());
   }
}
