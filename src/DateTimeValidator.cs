/*
 * Validates DateTimeSavedValueObject items by checking that Value lies between DateBounds.MinDate
 * and MaxDate, both ends included.
 */
using System;
using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;

public sealed class DateTimeValidator : RuleSetValidator<DateTimeSavedValueObject>
{
	public DateTimeValidator()
	{
		Action ruleBuilder = DefineRules;
		// In FluentValidation these rules run only when this named rule set is selected.
		RuleSet(ResourceStrings.Lookup(-467416225), ruleBuilder);
	}

	private void DefineRules()
	{
		RuleFor(key => key.Value).InclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate).WithName(ResourceStrings.Lookup(-467425675));
	}
}
