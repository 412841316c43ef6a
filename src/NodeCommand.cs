/// <summary>
/// The runtime's Boolean constructor: called it gives the truth of its argument, constructed it
/// wraps that truth in a boolean object (MessageEnvelope) whose prototype is BooleanPrototype.
/// </summary>
internal sealed class NodeCommand : FunctionBase, IExpressionCombiner
{
    private BooleanPrototype prototypeObject;

    private NodeCommand(Context context)
        : base(context, null, null, false)
    {
    }

    public static NodeCommand Create(Context context)
    {
        var constructor = new NodeCommand(context);
        constructor.SetExtensible(true);
        constructor.SetPrototype(context.GetFunctionConstructor().GetPrototypeObject());
        constructor.prototypeObject = BooleanPrototype.Create(context, constructor);
        constructor.FastAddProperty(ResourceStrings.Lookup(-467440394), 1, false, false, false);
        constructor.FastAddProperty(ResourceStrings.Lookup(-467440455), constructor.prototypeObject, false, false, false);
        return constructor;
    }

    public BooleanPrototype GetPrototypeObject() => prototypeObject;

    public override FormulaValue Invoke(FormulaValue target, FormulaValue[] arguments)
    {
        return FormulaTypeConversion.IsTruthy(FormulaArguments.GetItem(arguments, 0));
    }

    public FormulaExpression Create(FormulaValue[] arguments)
    {
        return Construct(FormulaTypeConversion.IsTruthy(FormulaArguments.GetItem(arguments, 0)));
    }

    public MessageEnvelope Construct(bool value)
    {
        var envelope = new MessageEnvelope(GetContext());
        envelope.SetPrototype(prototypeObject);
        envelope.SetRequest(value);
        envelope.SetExtensible(true);
        return envelope;
    }
}
