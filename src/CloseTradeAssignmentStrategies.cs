using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This class attempts to match opened trades transactions to a closed trade
/// transactions ones.
/// </summary>
public sealed class CloseTradeAssignmentStrategies
{
	/// <summary>
	/// The opened trades, grouped by their instrument details.
	/// </summary>
	private readonly PropertyDependencyTree<Tuple<TickerBaseObject, InstrumentType, PositionType>, IOpenTrade>
		openedTrades;

	/// <summary>
	/// The close trading assignment strategy.
	/// </summary>
	private readonly CloseTradeAssignmentStrategyType
		closeTradeAssignmentStrategyType;

	/// <summary>
	/// Ctor.
	/// </summary>
	/// <param name="closeTradeAssignmentStrategyType">
	/// The close trading assignment strategy.
	/// </param>
	public CloseTradeAssignmentStrategies(
		CloseTradeAssignmentStrategyType closeTradeAssignmentStrategyType)
	{
		// Each key gets its own collection from this factory, so the order chosen here decides
		// which open trades a close consumes first.
		Func<ICollection<IOpenTrade>> createOpenTradeCollection;
		switch (closeTradeAssignmentStrategyType)
		{
			case CloseTradeAssignmentStrategyType.OldestFirst:
				createOpenTradeCollection =
					() => new SortedCollection<IOpenTrade>(
						(a, b) => a.TransactionDateTime.CompareTo(b.TransactionDateTime));
				break;
			case CloseTradeAssignmentStrategyType.NewestFirst:
				createOpenTradeCollection =
					() => new SortedCollection<IOpenTrade>(
						(a, b) => b.TransactionDateTime.CompareTo(a.TransactionDateTime));
				break;
			case CloseTradeAssignmentStrategyType.MinimumProfit:
				createOpenTradeCollection =
					() =>
					{
						return new SortedCollection<IOpenTrade>((a, b) =>
						{
							// Only a's position is checked because all trades in one collection
							// share the key's PositionType. For longs the highest buy price comes
							// first; for shorts the lowest sell price comes first.
							if (a.PositionType == PositionType.Long)
							{
								return b.Price.CompareTo(a.Price);
							}

							return a.Price.CompareTo(b.Price);
						});
					};
				break;
			case CloseTradeAssignmentStrategyType.MaximumProfit:
				createOpenTradeCollection =
					() =>
					{
						return new SortedCollection<IOpenTrade>((a, b) =>
						{
							// This is the reverse of MinimumProfit. Longs use the cheapest buy
							// first and shorts the highest sell first.
							if (a.PositionType == PositionType.Long)
							{
								return a.Price.CompareTo(b.Price);
							}

							return b.Price.CompareTo(a.Price);
						});
					};
				break;
			default:
				throw new InvalidEnumException(
					closeTradeAssignmentStrategyType,
					ResourceStrings.Lookup(-467467278));
		}

		// The key is ticker, instrument type and position, so a close only ever matches opens on
		// the same side of the same instrument.
		this.openedTrades =
			PropertyDependencyTree<Tuple<TickerBaseObject, InstrumentType, PositionType>, IOpenTrade>.Create(
				createOpenTradeCollection);
		this.closeTradeAssignmentStrategyType = closeTradeAssignmentStrategyType;
	}

	/// <summary>
	/// Adds open trades.
	/// </summary>
	/// <param name="openTrades">The open trades.</param>
	public void IndexOpenTrades(IEnumerable<IOpenTrade> openTrades)
	{
		foreach (var openTrade in openTrades)
		{
			var key = Create(openTrade);
			this.openedTrades.Add(key, openTrade);
		}
	}

	/// <summary>
	/// Establsihes the <see cref="CloseTradeQuantity"/>s assignments between an imported
	/// close trade transaction and an open trade transaction(s).
	/// </summary>
	/// <param name="importCloseTradeTransactions">
	/// The import close trade transactions.
	/// </param>
	public void AssignCloseTrades(
		IEnumerable<ImportCloseTradeBase> importCloseTradeTransactions)
	{
		// Closes are processed oldest first so earlier closes claim open quantity before later
		// ones.
		foreach (var importCloseTradeTransaction in
			from a in importCloseTradeTransactions orderby a.TransactionDateTime select a)
		{
			var quantityUnassigned = importCloseTradeTransaction.QuantityUnassigned;
			// Closes that are already fully assigned are skipped.
			if (quantityUnassigned <= 0m)
			{
				continue;
			}

			var tradeKey = Create(importCloseTradeTransaction);
			if (!this.openedTrades.TryGetValue(tradeKey, out IReadOnlyCollection<IOpenTrade> openedTrade))
			{
				continue;
			}

			foreach (IOpenTrade openedTradesIterator in openedTrade)
			{
				var openedTradeUnassignedQuantity = openedTradesIterator.QuantityUnassigned;
				// An open trade dated after the close cannot be closed by it, so it is passed over
				// even if it sorts earlier.
				if (openedTradeUnassignedQuantity > 0.0m &&
					openedTradesIterator.TransactionDateTime <= importCloseTradeTransaction.TransactionDateTime)
				{
					// For example, a close of 10 against opens of 4 and 8 assigns 4, then 6,
					// leaving 2 on the second open.
					var quantityAmount = new CloseTradeQuantity()
					{
						Quantity =
							Math.Min(
								quantityUnassigned,
								openedTradeUnassignedQuantity),
						ImportCloseTradeBase = importCloseTradeTransaction,
						OpenTrade = openedTradesIterator
					};

					openedTradesIterator.CloseTradeQuantities.Add(quantityAmount);
					importCloseTradeTransaction.CloseTradeQuantities.Add(quantityAmount);
					// This is re-read instead of decremented locally, so the loop relies on
					// QuantityUnassigned reflecting the quantity just added.
					quantityUnassigned = importCloseTradeTransaction.QuantityUnassigned;
					if (quantityUnassigned == 0.0m)
					{
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Creates a <see cref="ITradeEntry"/>'s instrument object.
	/// </summary>
	/// <param name="transactionBase">The transaction base object.</param>
	/// <returns>An instrument object.</returns>
	private static Tuple<TickerBaseObject, InstrumentType, PositionType> Create(
		ITradeEntry transactionBase)
	{
		// Tuple equality compares each component with Equals, so grouping depends on
		// TickerBaseObject equality.
		return new Tuple<TickerBaseObject, InstrumentType, PositionType>(
			transactionBase.TickerBaseObject,
			transactionBase.InstrumentType,
			transactionBase.PositionType);
	}
}
