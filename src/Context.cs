using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The formula runtime: builds the built-in objects (Object, Function, String, Number, Decimal,
/// Boolean, Date, JSON, the error constructors) and the global object that holds them, and hands them to the
/// built-ins that ask for each other. A formula script (FormulaScript) runs with the global object's
/// properties as names.
/// </summary>
public sealed class Context
{
    private readonly ObjectConstructor objectConstructor;

    private readonly FunctionConstructor functionConstructor;

    private readonly ConcatenateFunction stringConstructor;

    private readonly NumberConstructor numberConstructor;

    private readonly ValueFunction decimalConstructor;

    private readonly NodeCommand booleanConstructor;

    private readonly DateFunctions dateConstructor;

    private readonly ExpressionFunction json;

    private readonly DataFeedNode error;

    private readonly DataFeedNode typeError;

    private readonly DataFeedNode rangeError;

    private readonly DataFeedNode referenceError;

    private readonly ArrayConstructor arrayConstructor;

    private readonly FormulaExpression global;

    private readonly ExecutionScope globalScope;

    private readonly IFormatConverter typeConverter = new FormulaTypeConverter();

    private readonly List<Contract> contracts = new List<Contract>();

    public Context()
    {
        objectConstructor = ObjectConstructor.Create(this);
        functionConstructor = FunctionConstructor.Create(this);
        objectConstructor.SetPrototype(functionConstructor.GetPrototypeObject());
        global = objectConstructor.Create(FormulaArguments.Empty);
        globalScope = new ExecutionScope(new ProfileStore(this, global, false));
        functionConstructor.SetThrowTypeError(new UnimplementedFunction(this));

        stringConstructor = ConcatenateFunction.Create(this);
        numberConstructor = NumberConstructor.Create(this);
        decimalConstructor = ValueFunction.Create(this);
        booleanConstructor = NodeCommand.Create(this);
        dateConstructor = DateFunctions.Create(this);
        json = ExpressionFunction.Create(this);
        error = DataFeedNode.Create(this, ResourceStrings.Lookup(-467439702));
        typeError = DataFeedNode.Create(this, "TypeError");
        rangeError = DataFeedNode.Create(this, "RangeError");
        referenceError = DataFeedNode.Create(this, "ReferenceError");

        objectConstructor.RegisterFunctions();
        ((ArrayFunction)functionConstructor.GetPrototypeObject()).RegisterFunctions();
        stringConstructor.RegisterFunction();
        numberConstructor.GetPrototypeObject().RegisterMembers();
        decimalConstructor.AddConstants();
        decimalConstructor.Operand().RegisterFunctions();
        booleanConstructor.GetPrototypeObject().RegisterOperators();
        dateConstructor.RegisterFunctions();
        json.RegisterFunctions();
        foreach (var node in new[] { error, typeError, rangeError, referenceError })
        {
            node.Initialize();
            node.GetSettings().RegisterDisplayRule();
        }

        global.FastAddProperty("Object", objectConstructor, true, false, true);
        global.FastAddProperty("Function", functionConstructor, true, false, true);
        global.FastAddProperty("String", stringConstructor, true, false, true);
        global.FastAddProperty("Number", numberConstructor, true, false, true);
        global.FastAddProperty("Decimal", decimalConstructor, true, false, true);
        global.FastAddProperty("Boolean", booleanConstructor, true, false, true);
        global.FastAddProperty("Date", dateConstructor, true, false, true);
        global.FastAddProperty("JSON", json, true, false, true);
        global.FastAddProperty("Error", error, true, false, true);
        global.FastAddProperty("TypeError", typeError, true, false, true);
        global.FastAddProperty("RangeError", rangeError, true, false, true);
        global.FastAddProperty("ReferenceError", referenceError, true, false, true);
        arrayConstructor = ArrayConstructor.Create(this);
    }

    /// <summary>
    /// The object whose properties are the names every formula sees.
    /// </summary>
    public FormulaExpression GetGlobal() => global;

    internal ExecutionScope Category => globalScope;

    internal ObjectConstructor GetObjectConstructor() => objectConstructor;

    internal ObjectConstructor GetObjectFactory() => objectConstructor;

    internal FunctionConstructor GetFunctionConstructor() => functionConstructor;

    internal FunctionConstructor GetObjectFunction() => functionConstructor;

    internal FunctionConstructor GetFunctionFactory() => functionConstructor;

    internal ArrayConstructor GetArrayConstructor() => arrayConstructor;

    internal ConcatenateFunction GetStringFactory() => stringConstructor;

    internal NumberConstructor GetNumberFactory() => numberConstructor;

    internal ValueFunction GetDecimalFactory() => decimalConstructor;

    internal NodeCommand GetBooleanFactory() => booleanConstructor;

    internal DataFeedNode GetDataFeedNode() => error;

    internal DataFeedNode CreateError() => error;

    internal DataFeedNode GetTypeError() => typeError;

    internal DataFeedNode GetRangeError() => rangeError;

    internal DataFeedNode GetReferenceError() => referenceError;

    internal IFormatConverter GetTypeConverter() => typeConverter;

    /// <summary>
    /// The culture numbers are shown in for the user (toLocaleString).
    /// </summary>
    public CultureInfo GetCulture() => CultureInfo.CurrentCulture;

    /// <summary>
    /// The calls being run, the innermost last; error details list them.
    /// </summary>
    public IEnumerable<Contract> GetContracts() => contracts;

    /// <summary>
    /// Converts .NET values with System.Convert; enums from their names or numbers.
    /// </summary>
    private sealed class FormulaTypeConverter : IFormatConverter
    {
        public object Convert(object value, Type targetType, IFormatProvider provider)
        {
            var type = Nullable.GetUnderlyingType(targetType) ?? targetType;
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return value is string text ? Enum.Parse(type, text) : Enum.ToObject(type, System.Convert.ChangeType(value, Enum.GetUnderlyingType(type), provider));
            }
            return System.Convert.ChangeType(value, type, provider);
        }

        public bool TryConvert(object value, Type targetType, IFormatProvider provider, out object result)
        {
            try
            {
                result = Convert(value, targetType, provider);
                return true;
            }
            catch (Exception exception) when (exception is InvalidCastException || exception is FormatException || exception is OverflowException || exception is ArgumentException)
            {
                result = null;
                return false;
            }
        }
    }
}
