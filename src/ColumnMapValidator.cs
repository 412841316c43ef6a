/*
 * A FluentValidation validator whose constructor registers one named rule set with an empty body,
 * so that set contains no rules.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using FluentValidation;
using PortfolioManager.ImportTransaction.Core;

/// <summary>
/// Validator for ColumnToFieldMap.
/// </summary>
public sealed class ColumnMapValidator : AbstractValidator<ColumnToFieldMap>
{
    /// <summary>
    /// Constructor
    /// </summary>
    public ColumnMapValidator()
    {
     this.RuleSet(ResourceStrings.Lookup(-467416225), () => { });
    }
}
