/*
 * Builds one shared feed type registry in a static constructor: five named value fields with their
 * types, a settings type, and assignable-type match rules for eight feed base classes. The static
 * constructor runs once before GetRegistry is first reached, so every caller sees the completed
 * registrations.
 */
using System;

using PortfolioManager.DataFeed.Core.Plugin.Setting;

/// <summary>
/// Data Feed Type Registry.
/// </summary>
public static class DataFeedRegistry {
	private static readonly FeedTypeRegistry _registry;

	static DataFeedRegistry() {
		_registry = new FeedTypeRegistry();

		// Four fields are registered as string and IsLiveFeed as bool.
		GetRegistry().RegisterType(false, @"StockMarketHoldingSecurity", typeof(string));
		GetRegistry().RegisterType(false, @"Stock Exchange", typeof(string));
		GetRegistry().RegisterType(false, @"Ticker Symbol", typeof(string));
		GetRegistry().RegisterType(false, @"ShortName", typeof(string));
		GetRegistry().RegisterType(false, @"IsLiveFeed", typeof(bool));
		GetRegistry().RegisterSettingsType(false, @"DataFeed Specification", typeof(IDataFeedSettings), Array.Empty<Type>());

		// The Standard and EventDriven namespaces both define EndOfDay, Realtime and Tick bases,
		// so full names keep them apart.
		foreach (Type dataFeedBaseType in new[] {
			typeof(PortfolioManager.DataFeed.Core.Plugin.Standard.EndOfDayDataFeedBase),
			typeof(PortfolioManager.DataFeed.Core.Plugin.Standard.RealtimeDataFeedBase),
			typeof(PortfolioManager.DataFeed.Core.Plugin.Standard.TickDataFeedBase),
			typeof(PortfolioManager.DataFeed.Core.Plugin.Standard.TickerInfoDataDataFeedBase),
			typeof(PortfolioManager.DataFeed.Core.Plugin.Standard.HistoricalDividendDataFeedBase),
			typeof(PortfolioManager.DataFeed.Core.Plugin.EventDriven.EndOfDayDataFeedBase),
			typeof(PortfolioManager.DataFeed.Core.Plugin.EventDriven.RealtimeDataFeedBase),
			typeof(PortfolioManager.DataFeed.Core.Plugin.EventDriven.TickDataFeedBase)
		}) {
			// A separate rule set is added for each base type, each admitting types assignable to
			// that one base.
			var typeMatchRules = new TypeMatchRules(true);
			typeMatchRules.AddAssignableType(dataFeedBaseType);
			GetRegistry().AddRules(typeMatchRules);
		}
	}

	/// <summary>
	/// Returns the same instance on every call.
	/// </summary>
	public static FeedTypeRegistry GetRegistry() {
		return _registry;
	}
}
