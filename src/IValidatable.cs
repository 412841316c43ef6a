/*
 * Exposes validation errors and a Validate call that returns a bool result.
 */
using PortfolioManager.Util;

public interface IValidatable
{
    Errors ValidationErrors { get; }
    bool Validate();
}
