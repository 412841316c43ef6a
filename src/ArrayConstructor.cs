/// <summary>
/// The runtime's Array constructor, as far as the runtime's own callers use it: it constructs an
/// array object holding its arguments (a single number gives an empty array of that length), and
/// its prototype pushes values onto an array. OverloadResolver packs the arguments of a params
/// parameter this way.
/// </summary>
internal sealed class ArrayConstructor : FunctionBase, IExpressionCombiner
{
    private ArrayPrototype prototypeObject;

    private ArrayConstructor(Context context)
        : base(context, null, context.Category, false)
    {
    }

    public static ArrayConstructor Create(Context context)
    {
        var constructor = new ArrayConstructor(context);
        constructor.SetPrototype(context.GetFunctionConstructor().GetPrototypeObject());
        constructor.prototypeObject = new ArrayPrototype(context);
        constructor.prototypeObject.SetPrototype(context.GetObjectConstructor().GetPrototypeObject());
        constructor.prototypeObject.FastAddProperty(ResourceStrings.Lookup(-467440584), constructor, true, false, true);
        constructor.FastAddProperty(ResourceStrings.Lookup(-467440394), 1, false, false, false);
        constructor.FastAddProperty(ResourceStrings.Lookup(-467440455), constructor.prototypeObject, false, false, false);
        return constructor;
    }

    public ArrayPrototype GetPrototypeObject() => prototypeObject;

    public override FormulaValue Invoke(FormulaValue target, FormulaValue[] arguments)
    {
        return Create(arguments);
    }

    public FormulaExpression Create(FormulaValue[] arguments)
    {
        var array = new ArrayObject(GetContext());
        array.SetPrototype(prototypeObject);
        if (arguments.Length == 1 && arguments[0].IsNumber())
        {
            // new Array(3): the length, not an element; it must be a whole number a length holds.
            var length = FormulaTypeConversion.ToUInt32(arguments[0]);
            if (length != arguments[0].ToNumber())
            {
                throw new ErrorDetailException(GetContext().GetRangeError());
            }
            array.SetValue(ResourceStrings.Lookup(-467440394), (decimal)length, true);
            return array;
        }
        prototypeObject.Push(array, arguments);
        return array;
    }

    public FormulaExpression Construct(FormulaValue[] arguments) => Create(arguments);
}

/// <summary>
/// The prototype of the runtime's arrays.
/// </summary>
internal sealed class ArrayPrototype : FormulaExpression
{
    public ArrayPrototype(Context context)
        : base(context)
    {
    }

    /// <summary>
    /// Appends the values after the target's last element and returns its new length. Like the
    /// language's push it works on any object with a length.
    /// </summary>
    public FormulaValue Push(FormulaExpression target, FormulaValue[] values)
    {
        var lengthName = ResourceStrings.Lookup(-467440394);
        uint length = FormulaTypeConversion.ToUInt32(target.ResolveName(lengthName));
        foreach (var value in values)
        {
            target.SetValue(length, value, true);
            length++;
        }
        target.SetValue(lengthName, (decimal)length, true);
        return (decimal)length;
    }
}

/// <summary>
/// An array of the runtime: its elements are the properties named by their index, and its length
/// property (writable, not enumerable, not configurable) counts them.
/// </summary>
internal sealed class ArrayObject : FormulaExpression
{
    public ArrayObject(Context context)
        : base(context)
    {
        FastAddProperty(ResourceStrings.Lookup(-467440394), 0, true, false, false);
    }

    public override string GetName()
    {
        return "Array";
    }

    /// <summary>
    /// The elements from index 0 up to the length; a missing one reads as undefined.
    /// </summary>
    public FormulaValue[] GetElements()
    {
        var elements = new FormulaValue[FormulaTypeConversion.ToUInt32(ResolveName(ResourceStrings.Lookup(-467440394)))];
        for (uint index = 0; index < elements.Length; index++)
        {
            elements[index] = ResolveIndex(index);
        }
        return elements;
    }
}
