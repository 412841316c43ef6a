using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

/// <summary>
/// How formula values meet .NET: members of model objects and enum types, calls of delegates
/// (the registered functions) and methods with arguments converted to the parameter types, and the
/// operators of the formula language.
/// </summary>
internal static class FormulaInterop
{
    /// <summary>
    /// The methods of one name on one object, called as a function.
    /// </summary>
    private sealed class BoundMethod : FormulaExpression, IFunctionInvoker
    {
        private readonly object target;

        private readonly MethodInfo[] methods;

        private readonly OverloadResolver resolver;

        public BoundMethod(object target, MethodInfo[] methods)
        {
            this.target = target;
            this.methods = methods;
            resolver = new OverloadResolver(methods);
        }

        public override string GetName()
        {
            return "Function";
        }

        public override string GetFunctionName()
        {
            return methods[0].Name;
        }

        /// <summary>
        /// The overload whose parameter types the arguments have exactly wins; otherwise the first
        /// the arguments convert to, a params method last (its extra arguments packed in an array).
        /// </summary>
        public FormulaValue Invoke(FormulaValue thisValue, FormulaValue[] arguments)
        {
            foreach (var match in resolver.GetMatches(Runtime.Value, arguments))
            {
                if (TryConvertArguments(match.Target.Parameters, match.Arguments, out var converted))
                {
                    return CallClr(() => match.Target.Method.GetMethod().Invoke(target, converted));
                }
            }
            throw new FormulaRuntimeException("No form of '" + methods[0].Name + "' takes these " + arguments.Length + " argument(s)", 0, 0);
        }
    }

    /// <summary>
    /// The runtime (built-in objects) the .NET interop classes work with: OverloadResolver packs
    /// params arguments into its arrays, and the methods of numbers and text are its functions.
    /// </summary>
    private static readonly Lazy<Context> Runtime = new Lazy<Context>(() => new Context());

    private static readonly System.Collections.Concurrent.ConcurrentDictionary<FieldInfo, FieldAccessor> FieldAccessors = new System.Collections.Concurrent.ConcurrentDictionary<FieldInfo, FieldAccessor>();

    public static FormulaValue GetMember(FormulaValue target, FormulaValue key)
    {
        string name = key.ToString();
        object value = target.ToObject();
        if (value is FormulaExpression formulaObject)
        {
            return formulaObject.ResolveName(name);
        }
        if (FormulaBuiltins.TryGetPrimitiveMember(Runtime.Value, target, name, out var primitiveMember))
        {
            return primitiveMember;
        }
        if (target.IsString())
        {
            if (name == "length")
            {
                return target.GetString().Length;
            }
            if (key.IsNumber())
            {
                int index = (int)key.ToNumber();
                var text = target.GetString();
                return index >= 0 && index < text.Length ? (FormulaValue)text[index].ToString() : FormulaValue.Undefined;
            }
        }
        if (value is IList list && key.IsNumber())
        {
            int index = (int)key.ToNumber();
            return index >= 0 && index < list.Count ? FormulaValue.FromObject(list[index]) : FormulaValue.Undefined;
        }
        if (value is ICollection collection && name == "length")
        {
            return collection.Count;
        }
        if (value is IDictionary dictionary && dictionary.Contains(name))
        {
            return FormulaValue.FromObject(dictionary[name]);
        }
        if (value is Type type)
        {
            return GetStaticMember(type, name);
        }
        if (value == null)
        {
            throw new FormulaRuntimeException("Cannot read member '" + name + "' of " + target, 0, 0);
        }
        var instanceType = value.GetType();
        var property = FindProperty(instanceType, name, BindingFlags.Instance);
        if (property != null)
        {
            return CallClr(() => property.GetValue(value));
        }
        var field = FindField(instanceType, name, BindingFlags.Instance);
        if (field != null)
        {
            return FieldAccessors.GetOrAdd(field, f => new FieldAccessor(f)).GetValue(null, value);
        }
        var methods = FindMethods(instanceType, name, BindingFlags.Instance);
        if (methods.Length > 0)
        {
            return new BoundMethod(value, methods);
        }
        return FormulaValue.Undefined;
    }

    /// <summary>
    /// An enum type gives its values by name (InstrumentType.Share); another type gives its static
    /// properties, fields and methods.
    /// </summary>
    private static FormulaValue GetStaticMember(Type type, string name)
    {
        if (type.IsEnum)
        {
            var names = Enum.GetNames(type);
            var match = names.FirstOrDefault(n => n == name) ?? names.FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            if (match == null)
            {
                throw new FormulaRuntimeException("'" + name + "' is not a value of " + type.Name, 0, 0);
            }
            return FormulaValue.FromObject(Enum.Parse(type, match));
        }
        var property = FindProperty(type, name, BindingFlags.Static);
        if (property != null)
        {
            return CallClr(() => property.GetValue(null));
        }
        var field = FindField(type, name, BindingFlags.Static);
        if (field != null)
        {
            return FieldAccessors.GetOrAdd(field, f => new FieldAccessor(f)).GetValue(null, null);
        }
        var methods = FindMethods(type, name, BindingFlags.Static);
        if (methods.Length > 0)
        {
            return new BoundMethod(null, methods);
        }
        return FormulaValue.Undefined;
    }

    public static void SetMember(FormulaValue target, FormulaValue key, FormulaValue value)
    {
        string name = key.ToString();
        object instance = target.ToObject();
        if (instance is FormulaExpression formulaObject)
        {
            formulaObject.SetMember(name, value);
            return;
        }
        if (instance is IList list && key.IsNumber())
        {
            int index = (int)key.ToNumber();
            if (index == list.Count)
            {
                list.Add(value);
            }
            else
            {
                list[index] = value;
            }
            return;
        }
        throw new FormulaRuntimeException("Cannot set member '" + name + "' of " + target, 0, 0);
    }

    /// <summary>
    /// Calls a script function, a .NET delegate (a registered function) or a bound method. A
    /// .NET exception thrown by the call becomes a formula error with its message.
    /// </summary>
    public static FormulaValue Invoke(FormulaValue function, FormulaValue target, FormulaValue[] arguments, string name)
    {
        var callee = function.ToObject();
        if (callee is IFunctionInvoker invoker)
        {
            return invoker.Invoke(target, arguments);
        }
        if (callee is Delegate clrDelegate)
        {
            // The delegate type's Invoke says what the caller supplies (a lambda's Method may carry
            // a hidden closure parameter).
            var parameters = clrDelegate.GetType().GetMethod("Invoke").GetParameters();
            if (parameters.Length != arguments.Length)
            {
                throw new FormulaRuntimeException("'" + name + "' takes " + parameters.Length + " argument(s), not " + arguments.Length, 0, 0);
            }
            if (!TryConvertArguments(parameters, arguments, out var converted))
            {
                throw new FormulaRuntimeException("The arguments of '" + name + "' are not of the types it takes (" + string.Join(", ", parameters.Select(p => p.ParameterType.Name)) + ")", 0, 0);
            }
            return CallClr(() => clrDelegate.DynamicInvoke(converted));
        }
        throw new FormulaRuntimeException("'" + name + "' is not a function", 0, 0);
    }

    private static FormulaValue CallClr(Func<object> call)
    {
        try
        {
            return FormulaValue.FromObject(call());
        }
        catch (TargetInvocationException exception) when (exception.InnerException != null)
        {
            if (exception.InnerException is FormulaRuntimeException)
            {
                throw exception.InnerException;
            }
            throw new FormulaRuntimeException(exception.InnerException.Message, 0, 0, exception.InnerException);
        }
    }

    private static bool TryConvertArguments(ParameterInfo[] parameters, FormulaValue[] arguments, out object[] converted)
    {
        converted = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            if (!TryConvert(arguments[i], parameters[i].ParameterType, out converted[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Converts a formula value to a .NET parameter type: numbers to any numeric type, a number or
    /// a name to an enum, anything to string, null to a reference or nullable type, and a .NET
    /// object to a type it is or converts to implicitly.
    /// </summary>
    public static bool TryConvert(FormulaValue value, Type type, out object result)
    {
        result = null;
        if (type == typeof(FormulaValue))
        {
            result = value;
            return true;
        }
        var raw = value.ToObject();
        var underlying = Nullable.GetUnderlyingType(type);
        if (value.IsNull())
        {
            return !type.IsValueType || underlying != null;
        }
        type = underlying ?? type;
        if (type.IsInstanceOfType(raw))
        {
            result = raw;
            return true;
        }
        if (type.IsEnum)
        {
            if (value.IsString() && Enum.GetNames(type).Contains(value.GetString()))
            {
                result = Enum.Parse(type, value.GetString());
                return true;
            }
            if (value.IsNumber())
            {
                result = Enum.ToObject(type, (long)value.ToNumber());
                return true;
            }
            return false;
        }
        if (type == typeof(string))
        {
            result = value.ToString();
            return true;
        }
        if (type == typeof(bool))
        {
            if (!value.IsBool())
            {
                return false;
            }
            result = value.GetBool();
            return true;
        }
        if (value.IsNumber() && (type.IsPrimitive || type == typeof(decimal)) && type != typeof(char))
        {
            try
            {
                result = value.IsDecimal() ? Convert.ChangeType(value.GetDecimal(), type, CultureInfo.InvariantCulture) : Convert.ChangeType(value.GetDouble(), type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (OverflowException)
            {
                return false;
            }
        }
        if (type.IsArray && raw is ArrayObject array)
        {
            var elements = array.GetElements();
            var items = Array.CreateInstance(type.GetElementType(), elements.Length);
            for (int i = 0; i < elements.Length; i++)
            {
                if (!TryConvert(elements[i], type.GetElementType(), out var item))
                {
                    return false;
                }
                items.SetValue(item, i);
            }
            result = items;
            return true;
        }
        if (raw != null)
        {
            var implicitOperator = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Concat(raw.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static))
                .FirstOrDefault(m => (m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == type
                    && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(raw));
            if (implicitOperator != null)
            {
                result = implicitOperator.Invoke(null, new[] { raw });
                return true;
            }
        }
        return false;
    }

    public static FormulaValue TypeOf(FormulaValue value)
    {
        switch (value.Kind)
        {
            case FormulaValue.ValueKind.Undefined:
                return "undefined";
            case FormulaValue.ValueKind.Boolean:
                return "boolean";
            case FormulaValue.ValueKind.Decimal:
            case FormulaValue.ValueKind.Double:
                return "number";
            case FormulaValue.ValueKind.String:
                return "string";
            default:
                var raw = value.ToObject();
                return raw is IFunctionInvoker || raw is Delegate ? "function" : "object";
        }
    }

    /// <summary>
    /// The binary operators. Numbers, text, truth values, null, undefined and the runtime's objects
    /// go by the runtime's rules (DynamicArithmetic): decimal wins over double, '+' joins text when
    /// either side is text, and a decimal division by zero is an error. With a .NET object on either
    /// side, decimal numbers stay decimal; a double on either side, a division by zero or an
    /// overflow gives a double; comparison of two strings is by ordinal, of others by number.
    /// </summary>
    public static FormulaValue Operate(string op, FormulaValue left, FormulaValue right)
    {
        if ((!left.IsObject() || left.IsExtended()) && (!right.IsObject() || right.IsExtended()))
        {
            try
            {
                return OperateRuntime(op, left, right);
            }
            catch (ArithmeticException exception)
            {
                throw new FormulaRuntimeException(exception.Message, 0, 0, exception);
            }
        }
        switch (op)
        {
            case "==":
                return FormulaValue.LooseEquals(left, right);
            case "!=":
                return !FormulaValue.LooseEquals(left, right);
            case "===":
                return FormulaValue.StrictEquals(left, right);
            case "!==":
                return !FormulaValue.StrictEquals(left, right);
            case "+":
                if (left.IsString() || right.IsString() || IsTextLike(left) || IsTextLike(right))
                {
                    return left.ToString() + right.ToString();
                }
                break;
            case "<":
            case ">":
            case "<=":
            case ">=":
                return Compare(op, left, right);
        }

        var overloaded = TryOperatorOverload(op, left, right);
        if (overloaded != null)
        {
            return overloaded;
        }

        if (IsDecimalOperand(left) && IsDecimalOperand(right))
        {
            decimal a = ToDecimal(left), b = ToDecimal(right);
            try
            {
                switch (op)
                {
                    case "+": return a + b;
                    case "-": return a - b;
                    case "*": return a * b;
                    case "/": if (b != decimal.Zero) return a / b; break;
                    case "%": if (b != decimal.Zero) return a % b; break;
                }
            }
            catch (OverflowException)
            {
            }
        }

        double x = left.ToNumber(), y = right.ToNumber();
        switch (op)
        {
            case "+": return x + y;
            case "-": return x - y;
            case "*": return x * y;
            case "/": return x / y;
            case "%": return x % y;
        }
        throw new FormulaRuntimeException("Unknown operator '" + op + "'", 0, 0);
    }

    private static FormulaValue OperateRuntime(string op, FormulaValue left, FormulaValue right)
    {
        switch (op)
        {
            case "==": return DynamicArithmetic.LooseEquals(left, right);
            case "!=": return !DynamicArithmetic.LooseEquals(left, right);
            case "===": return DynamicArithmetic.StrictEquals(left, right);
            case "!==": return !DynamicArithmetic.StrictEquals(left, right);
            case "+": return DynamicArithmetic.Add(left, right);
            case "-": return DynamicArithmetic.Subtract(left, right);
            case "*": return DynamicArithmetic.Multiply(left, right);
            case "/": return DynamicArithmetic.Divide(left, right);
            case "%": return DynamicArithmetic.Modulo(left, right);
            // An unordered pair (a NaN) gives undefined, which is false for every comparison.
            case "<": return DynamicArithmetic.CompareLessThan(left, right, true).IsTrue();
            case ">": return DynamicArithmetic.CompareLessThan(right, left, false).IsTrue();
            case "<=": return IsFalse(DynamicArithmetic.CompareLessThan(right, left, false));
            case ">=": return IsFalse(DynamicArithmetic.CompareLessThan(left, right, true));
        }
        throw new FormulaRuntimeException("Unknown operator '" + op + "'", 0, 0);
    }

    private static bool IsFalse(FormulaValue order) => order.IsBool() && !order.GetBool();

    /// <summary>
    /// A date or another object with no number in it joins as text with '+', as in JavaScript.
    /// </summary>
    private static bool IsTextLike(FormulaValue value)
    {
        var raw = value.ToObject();
        return value.IsObject() && !(raw is Enum) && !(raw is IConvertible) && FindOperator(raw.GetType(), "op_Addition") == null
            || raw is DateTime;
    }

    private static bool IsDecimalOperand(FormulaValue value)
    {
        return value.IsDecimal() || value.IsBool() || value.Kind == FormulaValue.ValueKind.Null || value.ToObject() is Enum;
    }

    private static decimal ToDecimal(FormulaValue value)
    {
        return value.IsDecimal() ? value.GetDecimal() : (decimal)value.ToNumber();
    }

    private static FormulaValue Compare(string op, FormulaValue left, FormulaValue right)
    {
        int order;
        if (left.IsString() && right.IsString())
        {
            order = string.CompareOrdinal(left.GetString(), right.GetString());
        }
        else if (left.ToObject() is IComparable comparable && left.IsObject() && right.IsObject() && left.ToObject().GetType() == right.ToObject().GetType())
        {
            order = comparable.CompareTo(right.ToObject());
        }
        else if (left.IsDecimal() && right.IsDecimal())
        {
            order = left.GetDecimal().CompareTo(right.GetDecimal());
        }
        else
        {
            double x = left.ToNumber(), y = right.ToNumber();
            if (double.IsNaN(x) || double.IsNaN(y))
            {
                return false;
            }
            order = x.CompareTo(y);
        }
        switch (op)
        {
            case "<": return order < 0;
            case ">": return order > 0;
            case "<=": return order <= 0;
            default: return order >= 0;
        }
    }

    /// <summary>
    /// A model type that defines the operator itself (money, for one) is added, subtracted,
    /// multiplied or divided by that operator.
    /// </summary>
    private static FormulaValue TryOperatorOverload(string op, FormulaValue left, FormulaValue right)
    {
        if (!left.IsObject() && !right.IsObject())
        {
            return null;
        }
        string name;
        switch (op)
        {
            case "+": name = "op_Addition"; break;
            case "-": name = "op_Subtraction"; break;
            case "*": name = "op_Multiply"; break;
            case "/": name = "op_Division"; break;
            case "%": name = "op_Modulus"; break;
            default: return null;
        }
        var types = new[] { left.ToObject()?.GetType(), right.ToObject()?.GetType() }.Where(t => t != null && !t.IsPrimitive && t != typeof(string) && t != typeof(decimal)).Distinct();
        foreach (var type in types)
        {
            foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.Name == name && m.GetParameters().Length == 2))
            {
                var parameters = method.GetParameters();
                if (TryConvert(left, parameters[0].ParameterType, out var a) && TryConvert(right, parameters[1].ParameterType, out var b))
                {
                    return CallClr(() => method.Invoke(null, new[] { a, b }));
                }
            }
        }
        return null;
    }

    private static MethodInfo FindOperator(Type type, string name)
    {
        return type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == name);
    }

    /// <summary>
    /// Members are found by their exact name first, then regardless of case.
    /// </summary>
    private static PropertyInfo FindProperty(Type type, string name, BindingFlags scope)
    {
        var flags = BindingFlags.Public | scope;
        var properties = type.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0).ToArray();
        return properties.FirstOrDefault(p => p.Name == name) ?? properties.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    private static FieldInfo FindField(Type type, string name, BindingFlags scope)
    {
        var fields = type.GetFields(BindingFlags.Public | scope);
        return fields.FirstOrDefault(f => f.Name == name) ?? fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    private static MethodInfo[] FindMethods(Type type, string name, BindingFlags scope)
    {
        var methods = type.GetMethods(BindingFlags.Public | scope).Where(m => !m.IsSpecialName && !m.ContainsGenericParameters).ToArray();
        var exact = methods.Where(m => m.Name == name).ToArray();
        return exact.Length > 0 ? exact : methods.Where(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)).ToArray();
    }
}
