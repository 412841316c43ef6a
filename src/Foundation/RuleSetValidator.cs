using FluentValidation;

/// <summary>
/// Base of the program's FluentValidation rule classes: each declares its rules inside named rule
/// sets, which the validating code picks when it runs them.
/// </summary>
public abstract class RuleSetValidator<T> : AbstractValidator<T>
{
    /// <summary>
    /// The program's default rule set: the name the other rule classes (DateTimeValidator, the
    /// import page rules) give their rules.
    /// </summary>
    protected static string RULESET_DEFAULT => ResourceStrings.Lookup(-467416225);
}

/// <summary>
/// The same rule base, under the name the ticker rule classes use.
/// </summary>
public abstract class TickerRulesBase<T> : RuleSetValidator<T>
{
}

/// <summary>
/// The same rule base, under the name the import trade rule classes use.
/// </summary>
public abstract class ValidatorBase<T> : RuleSetValidator<T>
{
}
