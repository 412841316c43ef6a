/*
 * Builds bar-chart data of net income per period for this panel. When a load starts,
 * OnLoadingStarted takes a snapshot of the editable model, and CreateLoadTask then reads only that
 * snapshot rather than the live model. CreateLoadTask checks the date range and base currency,
 * gathers the incomes that intersect the range, and hands them with the base currency to
 * IncomeItemMapper. It then sums their net amounts into one series, bucketed by the chosen
 * periodicity. A separate path tells the chart view its new interval whenever the model's
 * periodicity changes.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Bars;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.TimeSeries;
using PortfolioManager.UI.ViewPanel.Chart.Bar;


public sealed partial class IncomeChartViewPanel : BarChartPanelBase
{
	/// <summary>
	/// Live model that the bar items edit; its base currency starts as the user's own currency.
	/// </summary>
	private readonly IncomeChartViewPanelModel _Model;
	/// <summary>
	/// Snapshot replaced at each load start; it is null until OnLoadingStarted first runs, and
	/// CreateLoadTask dereferences it.
	/// </summary>
	private IncomeChartSnapshot _ModelWorkingCopy;
	private readonly WeakEventListener<ItemClickEventArgs> _IncomeChartBarItemClickHandler;

	public static string EncodedLookupKeyOne = "SelectBaseCurrencyWindowBarButtonItemName";
	public static string EncodedLookupKeyTwo = "SelectFiltersWindowBarButtonItemName";


	public IncomeChartViewPanel(DocumentPanelManager panelManager, UserSession session)
		: base(panelManager, session)
	{
		_Model = new IncomeChartViewPanelModel { BaseCurrencyObject = GetDataSource().UserObject.CurrencyObject };

		// Click handler that re-runs the whole load through Refresh.
		_IncomeChartBarItemClickHandler = new WeakEventListener<ItemClickEventArgs>((object sender, ItemClickEventArgs e) => Refresh());

		SetupBarItems();
		SetupModelChangeHandler();
	}


	/// <summary>
	/// Ties changes of the model's PeriodicityType to UpdatePeriodicityType, so the chart's axis
	/// interval follows the model.
	/// </summary>
	private void SetupModelChangeHandler()
	{
		// @formatter:off
		GetPropertyChangedLinks()
			.SubscribeLazy(_Model, x => x.PeriodicityType,
			               UpdatePeriodicityType);
		// @formatter:on
	}


	protected override void OnLoadingStarted()
	{
		base.OnLoadingStarted();
		// The snapshot must exist before CreateLoadTask runs, because that method reads only
		// _ModelWorkingCopy.
		_ModelWorkingCopy = _Model.MakeWorkingCopy();
	}


	protected override Optional<IEnumerable<NamedSeries>> CreateLoadTask()
	{
		// A load needs both a valid range and a base currency; otherwise it logs and falls through
		// to return the shared empty option.
		if (_ModelWorkingCopy.GetDateTimeRange().IsValid(false) && _ModelWorkingCopy.GetBaseCurrency() != null)
		{
			var baseCurrencyID = _ModelWorkingCopy.GetBaseCurrency().TypeSafeCurrencyObjectID;

			var state = new BusinessModelStateImpl(GetContext(), cs => cs.SetAutoUpdate(false));
			// The currency is looked up by ID in this state's session; if it is not found, the
			// load returns the empty option.
			if (state.Session.TryGetObject(baseCurrencyID, out CurrencyObject baseCurrency) == false)
			{
				LogMessage(MessageType.Error, "can't find currency " + baseCurrencyID);
				return OptionFactory.GetSharedInstance();
			}

			// Widens the state's data range to the chosen range and restricts trades to that
			// range.
			state.DataRange.ExtendRange(true, _ModelWorkingCopy.GetDateTimeRange());
			state.TradeFilterList.AddItem(TradeFilterCriteria.ForDataRange(_ModelWorkingCopy.GetDateTimeRange()));

			var customSeriesPoints = new ResultList<NamedSeries>();


			IEnumerable<IncomeBaseObject> incomesCollections = IncomeCollection<IncomeBaseObject, IncomeBaseObject>.FindIntersectingObjects(false, state.Session.UserObject, _ModelWorkingCopy.GetDateTimeRange());

			var incomeCollection = new IncomeItemMapper(state, baseCurrency, incomesCollections);

			// With no incomes, the result is still Some with an empty list, not the empty option.
			if (incomeCollection.BusinessModels.Count > 0)
			{
				switch (_ModelWorkingCopy.GetPeriodicityType())
				{
					case PeriodicityType.Weekly:
						var seriesByWeek = GeneratePeriodSeries(incomeCollection, a => a.TruncateToInterval(7 * TimeSpan.TicksPerDay));
						customSeriesPoints.Add(new NamedSeries { Name = "Weekly Series", Series = seriesByWeek });
						break;
					case PeriodicityType.Monthly:
						// Every date in a month maps to the same key, so all of that month's
						// incomes sum into one point.
						var seriesByMonth = GeneratePeriodSeries(incomeCollection, a => new DateTime(a.Year, a.Month, 1, 1, 1, 1, a.Kind));
						customSeriesPoints.Add(new NamedSeries { Name = "Monthly Series", Series = seriesByMonth });
						break;
					case PeriodicityType.Quarterly:
						// A quarter here is a quarter of a 365-day year: 365 × 864,000,000,000 / 4
						// = 78,840,000,000,000 ticks, or 91.25 days.
						const long QuarterTicks = 365 * TimeSpan.TicksPerDay / 4;
						var seriesByQuarter = GeneratePeriodSeries(incomeCollection, a => a.TruncateToInterval(QuarterTicks));
						customSeriesPoints.Add(new NamedSeries { Name = "Quarterly Series", Series = seriesByQuarter });
						break;
					case PeriodicityType.Yearly:
						var seriesByYear = GeneratePeriodSeries(incomeCollection, a => new DateTime(a.Year, 1, 1, 1, 1, 1, a.Kind));
						customSeriesPoints.Add(new NamedSeries { Name = "Weekly Series", Series = seriesByYear });
						break;
					default:
						// Any value other than the four handled periods throws.
						throw new InvalidEnumException(_ModelWorkingCopy.GetPeriodicityType(), "PeriodicityType");
				}
			}
			else
			{
				LogMessage(MessageType.Info, "there are no incomes to show");
			}

			return OptionFactory.Some<IEnumerable<NamedSeries>>(customSeriesPoints);
		}
		LogMessage(MessageType.Error, "not valid filter");
		return OptionFactory.GetSharedInstance();
	}


	/// <summary>
	/// The SortedDictionary keeps period keys in ascending order, so points are added to the series
	/// chronologically.
	/// </summary>
	private static ValueTimeSeries GeneratePeriodSeries(
		IncomeItemMapper incomeCollection,
		Func<DateTime, DateTime> getPeriodFromDateFunc)
	{
		var customSeries = new ValueTimeSeries();

		var incomesByDate = new SortedDictionary<DateTime, Double>();
		foreach (var income in incomeCollection.BusinessModels)
		{
			// Incomes whose dates map to the same key merge; for example, 10 and 5 in the same
			// month give one point of 15.
			var incomeDateTime = getPeriodFromDateFunc(income.ExIncomeDate);
			if (!incomesByDate.TryGetValue(incomeDateTime, out var incomeSum))
			{
				incomeSum = 0;
			}
			// The amount is converted to double, and ValueOrDefault stands in for a missing
			// amount.
			incomesByDate[incomeDateTime] = incomeSum + System.Convert.ToDouble(income.NetIncomeAmount.ValueOrDefault);
		}

		foreach (var kv in incomesByDate)
		{
			customSeries.Add(kv.Key, kv.Value);
		}
		return customSeries;
	}


	private void UpdatePeriodicityType()
	{
		// Only chart views that implement IIntervalListener are notified; for any other view
		// nothing happens.
		if (GetChartView() is IIntervalListener diagram)
		{
			switch (_Model.PeriodicityType)
			{
				case PeriodicityType.Weekly:
					diagram.OnIntervalChanged(QuoteInterval.Week);
					break;
				case PeriodicityType.Monthly:
					diagram.OnIntervalChanged(QuoteInterval.Month);
					break;
				case PeriodicityType.Quarterly:
					diagram.OnIntervalChanged(QuoteInterval.Quarter);
					break;
				case PeriodicityType.Yearly:
					diagram.OnIntervalChanged(QuoteInterval.Year);
					break;
				default:
					throw new InvalidEnumException(_Model.PeriodicityType, "PeriodicityType");
			}
		}
	}
}
