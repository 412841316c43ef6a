/// <summary>
/// The runtime's Object constructor: called or constructed with an object it gives that object,
/// with a primitive the primitive's wrapper object, and otherwise a new empty object whose
/// prototype is the object prototype every object inherits from.
/// </summary>
internal sealed class ObjectConstructor : FunctionBase, IExpressionCombiner
{
    private FormulaExpression prototypeObject;

    private ObjectConstructor(Context context)
        : base(context, null, null, false)
    {
    }

    public static ObjectConstructor Create(Context context)
    {
        var constructor = new ObjectConstructor(context);
        constructor.prototypeObject = new FormulaExpression(context);
        constructor.prototypeObject.FastAddProperty(ResourceStrings.Lookup(-467440584), constructor, true, false, true);
        constructor.FastAddProperty(ResourceStrings.Lookup(-467440394), 1, false, false, false);
        constructor.FastAddProperty(ResourceStrings.Lookup(-467440455), constructor.prototypeObject, false, false, false);
        return constructor;
    }

    /// <summary>
    /// getOwnPropertyDescriptor(object, name) gives an own property as a description object (or
    /// undefined); defineProperty(object, name, description) defines one from such an object.
    /// </summary>
    public void RegisterFunctions()
    {
        FastAddProperty("getOwnPropertyDescriptor", new DelegateFunction(GetContext(), (thisObject, arguments) =>
        {
            var target = FormulaArguments.GetItem(arguments, 0).TryCast<FormulaExpression>(value => throw new ErrorDetailException(GetContext().GetTypeError()));
            return AttributeSet.ToPayload(GetContext(), target.Lookup(FormulaTypeConversion.ToText(FormulaArguments.GetItem(arguments, 1))));
        }, 2), true, false, true);
        FastAddProperty("defineProperty", new DelegateFunction(GetContext(), (thisObject, arguments) =>
        {
            var target = FormulaArguments.GetItem(arguments, 0).TryCast<FormulaExpression>(value => throw new ErrorDetailException(GetContext().GetTypeError()));
            target.DefineOwnProperty(FormulaTypeConversion.ToText(FormulaArguments.GetItem(arguments, 1)), AttributeSet.FromPayload(GetContext(), FormulaArguments.GetItem(arguments, 2)), true);
            return target;
        }, 3), true, false, true);
    }

    public FormulaExpression GetPrototypeObject() => prototypeObject;

    public FormulaExpression GetPrototype() => prototypeObject;

    public FormulaExpression GetSettings() => prototypeObject;

    public override FormulaValue Invoke(FormulaValue target, FormulaValue[] arguments)
    {
        return Create(arguments);
    }

    public FormulaExpression Create(FormulaValue[] arguments)
    {
        var value = FormulaArguments.GetItem(arguments, 0);
        if (value.IsExtended())
        {
            return value.AsExtended();
        }
        if (!value.IsNull())
        {
            return FormulaTypeConversion.ToConstant(GetContext(), value);
        }
        var created = new FormulaExpression(GetContext());
        created.SetPrototype(prototypeObject);
        return created;
    }

    public FormulaExpression Construct(FormulaValue[] arguments) => Create(arguments);
}
