/*
 * Exposes one bindable total of pending items, taken from six read-only lists reached through the
 * user session: open trades, close trades, trade expenses and three lists of pending incomes. The
 * constructor uses SubscribeLazy to link each list's Count to this object's Count, with a separate
 * links object per list. Count keeps no cached value; each read fetches all six lists from the
 * session again and adds their counts.
 */
namespace PortfolioManager.UI.Window.Main;

using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.PropertyChangedLinker;

public class PendingItemStats : PortfolioManager.Util.Binding.SimpleBindableObject
{
	/// <summary>
	/// The only state here; every list is reached through it, both when subscribing and on each
	/// read of Count.
	/// </summary>
	private readonly UserDataHolder session;

	public PendingItemStats(UserDataHolder session)
	{
		this.session = session;

		// Each list gets its own links object from GetPropertyChangedLinks, so the six
		// subscriptions stay apart.
		PropertyChangedLinks openTradeLinks = GetPropertyChangedLinks();
		ReadOnlyCustomBindingList<OpenTradeBaseObject> openTrades = this.session.GetEvents().GetBuyTrades();
		// All six lambda parameters take their name from the same resource lookup; the name only
		// labels the expression.
		ParameterExpression openTradeList = Expression.Parameter(
			typeof(ReadOnlyCustomBindingList<OpenTradeBaseObject>),
			ResourceStrings.GetMessage(-467423972));
		// The typed lambda selects Count from the list and is the source, and () => Count names
		// the target property. The Count getter is looked up on ReadOnlyCollection, so
		// Expression.Property accepts it only if the binding list type derives from
		// ReadOnlyCollection of the same element type; otherwise construction throws.
		openTradeLinks.SubscribeLazy<ReadOnlyCustomBindingList<OpenTradeBaseObject>, int, int>(openTrades,
			Expression.Lambda<Func<ReadOnlyCustomBindingList<OpenTradeBaseObject>, int>>(
				Expression.Property(openTradeList,
					typeof(ReadOnlyCollection<OpenTradeBaseObject>).GetMethod("get_Count", new Type[] { })),
				new ParameterExpression[] { openTradeList }),
			() => Count);

		// Same pattern as above, for the pending close trades from GetGroups.
		PropertyChangedLinks closeTradeLinks = GetPropertyChangedLinks();
		ReadOnlyCustomBindingList<CloseTradeBaseObject> closeTrades = this.session.GetGroups().GetPendingTradeCollection();
		ParameterExpression closeTradeList = Expression.Parameter(
			typeof(ReadOnlyCustomBindingList<CloseTradeBaseObject>),
			ResourceStrings.GetMessage(-467423972));
		closeTradeLinks.SubscribeLazy<ReadOnlyCustomBindingList<CloseTradeBaseObject>, int, int>(closeTrades,
			Expression.Lambda<Func<ReadOnlyCustomBindingList<CloseTradeBaseObject>, int>>(
				Expression.Property(closeTradeList,
					typeof(ReadOnlyCollection<CloseTradeBaseObject>).GetMethod("get_Count", new Type[] { })),
				new ParameterExpression[] { closeTradeList }),
			() => Count);

		// Same pattern, for the pending trade expenses from GetGoals.
		PropertyChangedLinks expenseLinks = GetPropertyChangedLinks();
		ReadOnlyCustomBindingList<TradeExpenseObject> expenses = this.session.GetGoals().GetPendingTradeExpenses();
		ParameterExpression expenseList = Expression.Parameter(
			typeof(ReadOnlyCustomBindingList<TradeExpenseObject>),
			ResourceStrings.GetMessage(-467423972));
		expenseLinks.SubscribeLazy<ReadOnlyCustomBindingList<TradeExpenseObject>, int, int>(expenses,
			Expression.Lambda<Func<ReadOnlyCustomBindingList<TradeExpenseObject>, int>>(
				Expression.Property(expenseList,
					typeof(ReadOnlyCollection<TradeExpenseObject>).GetMethod("get_Count", new Type[] { })),
				new ParameterExpression[] { expenseList }),
			() => Count);

		// Same pattern, for the pending incomes from GetCashFlows.
		PropertyChangedLinks distributionLinks = GetPropertyChangedLinks();
		ReadOnlyCustomBindingList<TrustDistributionObject> distributions = this.session.GetCashFlows().GetPendingIncomes();
		ParameterExpression distributionList = Expression.Parameter(
			typeof(ReadOnlyCustomBindingList<TrustDistributionObject>),
			ResourceStrings.GetMessage(-467423972));
		distributionLinks.SubscribeLazy<ReadOnlyCustomBindingList<TrustDistributionObject>, int, int>(distributions,
			Expression.Lambda<Func<ReadOnlyCustomBindingList<TrustDistributionObject>, int>>(
				Expression.Property(distributionList,
					typeof(ReadOnlyCollection<TrustDistributionObject>).GetMethod("get_Count", new Type[] { })),
				new ParameterExpression[] { distributionList }),
			() => Count);

		// Same pattern, for the pending incomes from GetSplits.
		PropertyChangedLinks australianDividendLinks = GetPropertyChangedLinks();
		ReadOnlyCustomBindingList<AustralianDividendObject> australianDividends = this.session.GetSplits().GetPendingIncomes();
		ParameterExpression australianDividendList = Expression.Parameter(
			typeof(ReadOnlyCustomBindingList<AustralianDividendObject>),
			ResourceStrings.GetMessage(-467423972));
		australianDividendLinks.SubscribeLazy<ReadOnlyCustomBindingList<AustralianDividendObject>, int, int>(australianDividends,
			Expression.Lambda<Func<ReadOnlyCustomBindingList<AustralianDividendObject>, int>>(
				Expression.Property(australianDividendList,
					typeof(ReadOnlyCollection<AustralianDividendObject>).GetMethod("get_Count", new Type[] { })),
				new ParameterExpression[] { australianDividendList }),
			() => Count);

		// Same pattern, for the pending incomes from GetOptions; this is the last of the six
		// sources summed in Count.
		PropertyChangedLinks dividendLinks = GetPropertyChangedLinks();
		ReadOnlyCustomBindingList<DividendObject> dividends = this.session.GetOptions().GetPendingIncomes();
		ParameterExpression dividendList = Expression.Parameter(
			typeof(ReadOnlyCustomBindingList<DividendObject>),
			ResourceStrings.GetMessage(-467423972));
		dividendLinks.SubscribeLazy<ReadOnlyCustomBindingList<DividendObject>, int, int>(dividends,
			Expression.Lambda<Func<ReadOnlyCustomBindingList<DividendObject>, int>>(
				Expression.Property(dividendList,
					typeof(ReadOnlyCollection<DividendObject>).GetMethod("get_Count", new Type[] { })),
				new ParameterExpression[] { dividendList }),
			() => Count);
	}

	/// <summary>
	/// Sums the six counts. For example, 2 close trades, 1 open trade, 0 expenses and pending
	/// incomes of 3, 0 and 1 give 7. Empty lists add 0, so the total is 0 only when all six are
	/// empty.
	/// </summary>
	public int Count
	{
		get
		{
			// The order of the six reads does not change the sum.
			var showCloseTrades = this.session.GetGroups().GetPendingTradeCollection().Count;
			var showOpenTrades = this.session.GetEvents().GetBuyTrades().Count;
			return showCloseTrades + showOpenTrades + session.GetGoals().GetPendingTradeExpenses().Count +
				session.GetCashFlows().GetPendingIncomes().Count + session.GetSplits().GetPendingIncomes().Count + session.GetOptions().GetPendingIncomes().Count;
		}
	}
}
