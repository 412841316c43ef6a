/*
 * Lets formula code call an ordinary .NET delegate as a function. Invoke reads the delegate's
 * parameter list and converts each formula argument to the declared type. Omitted fixed parameters
 * get defaults, and surplus arguments are packed into a trailing params array. It then calls the
 * delegate and wraps the result back into a FormulaValue. A failed cast becomes the context's type
 * error, naming the parameter and its type.
 */
using System;
using PortfolioManager.ComputerLanguages;
using PortfolioManager.ComputerLanguages.Functions;
using System.Linq;
using System.Reflection;
using PortfolioManager.BusinessModel;
using System.Globalization;

internal sealed class DelegateWrapper : FunctionBase
{
    private readonly System.Delegate wrappedDelegate;

    public DelegateWrapper(Context context, Delegate function) : base(context, null, null, false)
    {
        wrappedDelegate = function;
        // The wrapper gets the same prototype object as functions made by the context's function
        // constructor.
        SetPrototype(context.GetFunctionConstructor().GetPrototypeObject());
    }

    public override FormulaValue Invoke(FormulaValue self, FormulaValue[] arguments)
    {
        ParameterInfo[] parameters = wrappedDelegate.Method.GetParameters();
        // C# allows params only on the last parameter, so just that one slot is excluded from
        // fixedCount.
        bool hasParamArray = parameters.Any(p => Attribute.IsDefined(p, typeof(ParamArrayAttribute)));
        int parameterCount = parameters.Length;
        int fixedCount = hasParamArray ? parameterCount - 1 : parameterCount;
        int argumentCount = arguments.Length;
        // With (int a, string b, params double[] rest) and 5 arguments: parameterCount 3,
        // fixedCount 2, suppliedCount 2, and arguments 2 to 4 go into rest. With 1 argument,
        // suppliedCount is 1, b stays unfilled and rest is empty.
        int suppliedCount = Math.Min(argumentCount, fixedCount);
        object[] values = new object[parameterCount];
        for (int index = 0; index < suppliedCount; index++)
        {
            ParameterInfo parameter = parameters[index];
            System.Type parameterType = parameter.ParameterType;
            if (parameterType == typeof(FormulaValue))
            {
                // FormulaValue parameters take the argument as is, with no ToObject or conversion.
                values[index] = FormulaArguments.GetItem(arguments, index);
            }
            else
            {
                try
                {
                    // Conversion uses the invariant culture. Only InvalidCastException becomes a
                    // formula type error; any other exception propagates unchanged.
                    values[index] = GetContext().GetTypeConverter().Convert(FormulaArguments.GetItem(arguments, index).ToObject(), parameterType, CultureInfo.InvariantCulture);
                }
                catch (InvalidCastException)
                {
                    string message = string.Format(ResourceStrings.Lookup(-467423201), parameter.Name, parameterType.Name);
                    throw new ErrorDetailException(GetContext().GetTypeError(), message);
                }
            }
        }

        // Too few arguments is not an error: value-type parameters get their default (0, false)
        // and reference types get null.
        for (int index = suppliedCount; index < fixedCount; index++)
        {
            if (parameters[index].ParameterType.IsValueType)
            {
                values[index] = Activator.CreateInstance(parameters[index].ParameterType);
            }
            else
            {
                values[index] = null;
            }
        }

        if (hasParamArray)
        {
            int paramArrayIndex = parameterCount - 1;

            ParameterInfo paramArrayParameter = parameters[paramArrayIndex];
            System.Type elementType = paramArrayParameter.ParameterType.GetElementType();
            // Max keeps the length at zero when there are fewer arguments than fixed parameters.
            Array rest = Array.CreateInstance(elementType, Math.Max(0, argumentCount - fixedCount));
            try
            {
                // paramArrayIndex equals fixedCount, so this picks up exactly the arguments the
                // first loop skipped.
                for (int index = paramArrayIndex; index < argumentCount; index++)
                {
                    int restIndex = index - paramArrayIndex;
                    if (elementType == typeof(FormulaValue))
                    {
                        rest.SetValue(FormulaArguments.GetItem(arguments, index), restIndex);
                    }
                    else
                    {
                        rest.SetValue(GetContext().GetTypeConverter().Convert(FormulaArguments.GetItem(arguments, index).ToObject(), elementType, CultureInfo.InvariantCulture), restIndex);
                    }
                }
            }
            catch (InvalidCastException)
            {
                string message = string.Format(ResourceStrings.Lookup(-467423201), paramArrayParameter.Name, elementType.Name);
                throw new ErrorDetailException(GetContext().GetTypeError(), message);
            }

            values[paramArrayIndex] = rest;
        }

        // DynamicInvoke returns null for a void delegate, and that null is wrapped like any other
        // result.
        return FormulaValue.Create(GetContext(), wrappedDelegate.DynamicInvoke(values));
    }
}
