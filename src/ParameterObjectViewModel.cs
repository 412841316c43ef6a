using PortfolioManager.DatabaseModel.Formula;

public abstract class ParameterObjectViewModel<T0> : ParameterEditorBase<IParameterEditor, T0>
    where T0 : ParameterBaseObject {
    private readonly IObjectCollection<ParameterBaseObject> parameters;

    /// <summary>
    /// The editor, data session, collection and edited object all come from the same parameters
    /// collection, so the base sees one consistent source.
    /// </summary>
    protected ParameterObjectViewModel(
        IParameterEditor editor,
        UserSession session,
        IObjectCollection<ParameterBaseObject> parameters)
        : base(editor, session, parameters.GetSession(), parameters.DatabaseModelObjectCollection, ParameterObjectViewModel<T0>.GetParameterObject(parameters)) {
        this.parameters = parameters;
    }

    /// <summary>
    /// Static because it runs inside the constructor initializer, before the instance exists.
    /// </summary>
    private static T0 GetParameterObject(IObjectCollection<ParameterBaseObject> parameters) {
        var collection = parameters;
        var parameterObject = collection.GetByKeys<T0>();
        return parameterObject;
    }
}
