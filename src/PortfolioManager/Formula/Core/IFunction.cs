namespace PortfolioManager.Formula.Core
{
    /// <summary>
    /// Marks a function of the formula language. A function class has static Name, Description and
    /// ParameterNames, a static Evaluate taking the business model state and the arguments, and a
    /// static CreateEvaluateDelegate that binds Evaluate to a state (FunctionRegistry reads them).
    /// </summary>
    public interface IFunction
    {
    }
}
