/*
 * Defines FluentValidation rules, all inside one named rule set, for opening trade quantities, so
 * they run only when that rule set is requested. Price must be non-negative, and quantity must be
 * at least the allowed minimum clamped to zero. Stop-loss and target values must be non-negative
 * unless their type is None.
 */
using System;
using FluentValidation;
using PortfolioManager.DatabaseModel;

public sealed class OpenTradeQuantityValidator : AbstractValidator<OpenTradeQuantityObject>
{
	public OpenTradeQuantityValidator()
	{
		RuleSet(ResourceStrings.Lookup(-467416225), delegate
		{
			base.RuleFor((OpenTradeQuantityObject _) => _.Price).GreaterThanOrEqualTo(0m).WithName(ResourceStrings.Lookup(-467425653));
			// The lower bound is max(MinQuantityAllowed, 0): a minimum of -5 gives a bound of 0,
			// and a minimum of 3 makes a quantity of 2 fail.
			base.RuleFor((OpenTradeQuantityObject _) => _.Quantity).GreaterThanOrEqualTo((OpenTradeQuantityObject _) => Math.Max(_.MinQuantityAllowed, 0m)).WithName(ResourceStrings.Lookup(-467415430));
			base.RuleFor((OpenTradeQuantityObject _) => _.InitialStopLoss).GreaterThanOrEqualTo(0m).Unless((OpenTradeQuantityObject _) => _.InitialStopLossType == InitialStopLossOrTargetType.None)
				.WithName(ResourceStrings.Lookup(-467636396));
			// A null current stop price is skipped, as is any stop price when the stop-loss type
			// is None.
			base.RuleFor((OpenTradeQuantityObject _) => _.CurrentStopLossPrice).GreaterThanOrEqualTo(0m).Unless((OpenTradeQuantityObject _) => _.InitialStopLossType == InitialStopLossOrTargetType.None || !_.CurrentStopLossPrice.HasValue)
				.WithName(ResourceStrings.Lookup(-467577497));
			base.RuleFor((OpenTradeQuantityObject _) => _.Target).GreaterThanOrEqualTo(0m).Unless((OpenTradeQuantityObject _) => _.TargetType == InitialStopLossOrTargetType.None)
				.WithName(ResourceStrings.Lookup(-467521110));
		});
	}
}
