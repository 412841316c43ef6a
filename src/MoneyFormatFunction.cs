using PortfolioManager.BusinessModel;
using PortfolioManager.Formula.Core;

/// <summary>
/// Represents a scalar function that returns a <see cref="string"/> value.
/// </summary>
public sealed class MoneyFormatFunction : IFunction
{
	/// <summary>
	/// Function name.
	/// </summary>
	public static string Name => "Function_Currency";

	public static string Description => "Returns a Money value created with the specified currency and amount of money.";

	public static string[] ParameterNames => new[] {"currency", "amount"};
	
	/// <summary>
	/// Captures the state once and returns a delegate taking only currency and amount, so formula
	/// callers never pass the state themselves.
	/// </summary>
	public static System.Delegate CreateEvaluateDelegate(IBusinessModelState state)
	{
		return (System.Func<Currency, decimal, string>) ((currency, amount) => Evaluate(state, currency, amount));
	}

	public static string Evaluate(IBusinessModelState state, Currency currency, decimal amount)
	{
		// Both checks throw before any Money is built, so a null currency never reaches the Money
		// constructor.
		if (state == null) throw new System.ArgumentNullException(nameof(state), $@"State cannot be null.");
		if (currency == null) throw new System.ArgumentNullException(nameof(currency), $@"Currency cannot be null.");

		return new Money(currency, amount).ToString();
	}
}
