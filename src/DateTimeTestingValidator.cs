/*
 * Validates date testing values. Under a named rule set, Value must lie within the DateBounds
 * range, with both ends included.
 */
using FluentValidation;
using PortfolioManager.DatabaseModel.Formula;
using System;

public sealed class DateTimeTestingValidator : TestingValueValidator<DateTimeTestingValueObject> {

	public DateTimeTestingValidator() {
		RuleSet(ResourceStrings.Lookup(-467416225), () => {
			this.RuleFor(_ => _.Value).InclusiveBetween(DateBounds.MinDate, DateBounds.MaxDate).WithName(ResourceStrings.Lookup(-467425675));
		});
	}
}

public sealed class DateBounds {

	/// <summary>
	/// MaxDate has a zero time part, so any later time on that same day already falls outside the
	/// inclusive range.
	/// </summary>
	public static readonly DateTime MaxDate = new DateTime(2300, 1, 1);
	public static readonly DateTime MinDate = new DateTime(1900, 1, 1);
}
