/*
 * Builds a value time series for a list of trades. The constructor loads one quote series for each
 * distinct ticker over a date range into a matrix. CalculateSeries then walks the matrix date by
 * date, values every trade bought by that date, and hands the per-trade values to a subclass,
 * which combines them into one point. Subclasses supply the context object, the valuation at a
 * ticker price or at the real sale, and the aggregation. Valuing a trade rewrites its sell
 * settings with change notifications suspended, so the trades are changed as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;
using PortfolioManager.TimeSeries;

public abstract class TradePerformanceCalculator<T0, T1> where T0 : class
{
	protected IBusinessModelState GetBusinessModelState()
	{
		return this.businessModelState;
	}

	protected TickerQuotesType GetQuotesType()
	{
		return this.quotesType;
	}

	protected TimeSeriesMatrix GetValuationEngine()
	{
		return this.valuationEngine;
	}

	protected TradesList GetTrades()
	{
		return this.trades;
	}

	protected TradePerformanceCalculator(BusinessModelStateImpl state, TradesList trades, TickerQuotesType quotesType, QuoteFieldType fieldType, DateRange range)
	{
		this.businessModelState = state;
		// Distinct keeps one series per ticker even when several trades share it; each position
		// later finds its column through the ticker index.
		TimeSeriesMatrix engine = QuoteSeriesBuilder.BuildValueSeries(this.GetBusinessModelState().PortfolioManagerState.GetNotifier(), (from d in trades.BusinessModels
		select d.Ticker.TickerKey).Distinct(), quotesType, fieldType, range);
		this.valuationEngine = engine;
		this.trades = trades;
		this.quotesType = quotesType;
	}

	public ValueTimeSeries CalculateSeries()
	{
		// count is the number of buy-sorted positions bought by the current date; it is never
		// reset, so a position counted on one date stays counted on every later date.
		int count = 0;
		ResultList<TradePosition> positions = CreatePositions(this.GetTrades().BusinessModels, this.GetValuationEngine());
		ValueTimeSeries valueTimeSeries = new ValueTimeSeries();
		T0 context = this.CreateContext();
		foreach (KeyValuePair<DateTime, double?[]> keyValuePair in this.GetValuationEngine().GetSeriesByDate())
		{
			while (count < positions.Count)
			{
				if (positions[count].GetTrade().BuyDateTime > keyValuePair.Key)
				{
					break;
				}
				count++;
			}
			// Dates before the first buy add no point to the series.
			if (count != 0)
			{
				double[] values = new double[count];
				for (int i = 0; i < count; i++)
				{
					TradePosition position = positions[i];
					// A sold trade is valued at its real sale from the sale date on; otherwise the
					// quote for that date is used, with the buy price as fallback when the quote
					// is missing.
					if (position.GetTrade().IsSold && position.GetTrade().SellDateTime <= keyValuePair.Key)
					{
						double tradeValue = this.ComputeAtRealSell(position.GetTrade());
						values[i] = tradeValue;
					}
					else
					{
						double? quote = keyValuePair.Value[position.GetIndex()];
						if (quote != null)
						{
							double tradeValue = this.ComputeAtTickerPrice(position.GetTrade(), keyValuePair.Key, quote.Value);
							values[i] = tradeValue;
						}
						else
						{
							double buyPrice = decimal.ToDouble(position.GetTrade().BuyPrice.ValueOrDefault);
							double tradeValue = this.ComputeAtTickerPrice(position.GetTrade(), keyValuePair.Key, buyPrice);
							values[i] = tradeValue;
						}
					}
				}
				double value = this.ComputeValue(context, keyValuePair.Key, values);
				valueTimeSeries.Add(keyValuePair.Key, value);
			}
		}
		return valueTimeSeries;
	}

	private static ResultList<TradePosition> CreatePositions(IEnumerable<TradeBase> trades, TimeSeriesMatrix engine)
	{
		ResultList<TradePosition> positions = EnumerableExtensions.ToBufferedList(from n in trades
		select new TradePosition(n, engine.GetTickerIndex()[n.Ticker.TickerKey]));
		// Sorting by buy time lets CalculateSeries treat the first count positions as exactly
		// those bought by the current date.
		positions.Sort(Comparer<TradePosition>.Create((TradePosition a, TradePosition b) => a.GetTrade().BuyDateTime.CompareTo(b.GetTrade().BuyDateTime)));
		return positions;
	}

	private double ComputeAtTickerPrice(TradeBase trade, DateTime dateTime, double price)
	{
		double result = 0.0;
		trade.SuspendPropertyChangedEvents = true;
		trade.SelectedSellPriceType = SellPriceType.Ticker;
		trade.SelectedSellDateTimeType = SellDateTimeType.Ticker;
		trade.SelectedSellTradeExpensesType = SellTradeExpensesType.Computed;
		// If the price cannot be converted to decimal, the buy price is used instead.
		trade.TickerPrice = new decimal?(DecimalConverter.ToNullableDecimalSafe(price) ?? ((decimal)trade.BuyPrice));
		trade.TickerPriceDateTime = dateTime;
		result = this.ComputeTickerValue(trade);
		trade.SuspendPropertyChangedEvents = false;
		return result;
	}

	private double ComputeAtRealSell(TradeBase trade)
	{
		trade.SuspendPropertyChangedEvents = true;
		trade.SelectedSellDateTimeType = SellDateTimeType.Real;
		trade.SelectedSellPriceType = SellPriceType.Real;
		trade.SelectedSellTradeExpensesType = SellTradeExpensesType.Real;
		double result = this.ComputeRealValue(trade);
		trade.SuspendPropertyChangedEvents = false;
		return result;
	}

	protected abstract T1 SelectTradeValue(TradeBase trade);

	protected abstract T0 CreateContext();

	protected abstract double ComputeValue(T0 context, DateTime dateTime, double[] values);

	protected abstract double ComputeTickerValue(TradeBase trade);

	protected abstract double ComputeRealValue(TradeBase trade);

	private readonly IBusinessModelState businessModelState;

	private readonly TickerQuotesType quotesType;

	private readonly TimeSeriesMatrix valuationEngine;

	private readonly TradesList trades;

	/// <summary>
	/// Pairs a trade with its ticker's column in each date row of the quote matrix.
	/// </summary>
	private sealed class TradePosition
	{
		public TradeBase GetTrade()
		{
			return this.trade;
		}

		public int GetIndex()
		{
			return this.index;
		}

		public TradePosition(TradeBase trade, int index)
		{
			this.trade = trade;
			this.index = index;
		}

		private readonly TradeBase trade;

		private readonly int index;
	}
}
