using PortfolioManager.DatabaseModel.Formula;

public abstract class FormulaParameterBinder<T0> : ParameterEditorBase<FormulaScope, T0> where T0 : ParameterBaseObject
{
    private readonly IPersistentObjectSet<ParameterBaseObject> parameterSet;

    /// <summary>
    /// The cast fails at run time if Current() is not a T0.
    /// </summary>
    protected FormulaParameterBinder(FormulaScope scope, UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters) : base(scope, session, parameters.GetSession(), parameters.GetModels(), (T0)parameters.Current())
    {
        parameterSet = parameters;
    }
}
