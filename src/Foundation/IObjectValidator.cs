using FluentValidation;

namespace PortfolioManager.Util.DatabaseEntityValidator
{
    /// <summary>
    /// The rules for one kind of database object, run by the object validators by rule set.
    /// </summary>
    public interface IObjectValidator<T> : IValidator<T>
    {
    }
}
