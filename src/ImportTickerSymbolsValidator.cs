/*
 * Defines a FluentValidation rule set for importing ticker symbols from a list: a market must be
 * chosen, its market type must suit the ticker type, and the symbol text must be present and
 * between 1 and 65536 characters long.
 */
using System;
using FluentValidation;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.Ticker;

public sealed class ImportTickerSymbolsValidator : AbstractValidator<ImportTickerSymbolsFromListModel>
{
	public ImportTickerSymbolsValidator()
	{
		RuleSet(ResourceStrings.Lookup(-467416225), new Action(AddRules));
	}

	private void AddRules()
	{
		RuleFor(x => x.SelectedMarketObject)
			.NotNull()
			.WithName(ResourceStrings.Lookup(-467429710));
		// Currency pairs need an FX market; Must passes on null so that only the NotNull rule
		// reports a missing market.
		RuleFor(x => x.SelectedMarketObject)
			.NotNull()
			.Must(m => m == null || m.MarketType == MarketType.FX)
			.When(x => x.TickerType == TickerType.CurrencyPair)
			.WithMessage(x => DescribeMarketAndTickerType(x));
		// Every other ticker type needs an Ordinary market.
		RuleFor(x => x.SelectedMarketObject)
			.NotNull()
			.Must(m => m == null || m.MarketType == MarketType.Ordinary)
			.When(x => !(x.TickerType == TickerType.CurrencyPair))
			.WithMessage(x => DescribeMarketAndTickerType(x));
		RuleFor(x => x.TickerSymbols)
			.NotNull()
			.Length(1, 65536)
			.WithName(ResourceStrings.Lookup(-467639894));
	}

	private static string DescribeMarketAndTickerType(ImportTickerSymbolsFromListModel model)
	{
		// Only the failing Must rules use this message, and they fail only on a non-null market,
		// so the dereference here has a value.
		string marketType = EnumDisplayCache.GetDisplay(model.SelectedMarketObject.MarketType).Display;
		string tickerType = EnumDisplayCache.GetDisplay(model.TickerType).Display;
		return string.Format(ResourceStrings.Lookup(-467639305), marketType, tickerType);
	}
}
