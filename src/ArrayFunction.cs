/*
 * Builds a callable object for a scripting Context and fills it with methods, each a
 * DelegateFunction over the same Context: a string conversion, an apply that spreads an array-like
 * object into arguments, a call that takes the receiver from its first argument, and a bind that
 * returns a BoundFunction. Create is the only way to get an instance, and it sets the prototype
 * and one keyed value of 0. RegisterFunctions then adds the methods, reading the function
 * constructor from the Context. Invoking the object itself ignores its arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class ArrayFunction : FunctionBase
{
    /// <summary>
    /// Private, so instances come only from Create, which sets extensibility, the prototype and the
    /// first property after this runs.
    /// </summary>
    private ArrayFunction(Context context)
        : base(context, null, context.Category, false)
    {
    }

    #region Public Method(s)

    public static ArrayFunction Create(Context context)
    {
        var function = new ArrayFunction(context);
        function.SetExtensible(true);
        function.SetPrototype(context.GetObjectConstructor().GetPrototypeObject());
        // Added with value 0 and all three flags false; Bind reads this same key from a
        // FunctionBase target to derive the bound function's value.
        function.FastAddProperty(ResourceStrings.Lookup(-467440394), 0, false, false, false);
        return function;
    }

    public void RegisterFunctions()
    {
        // This first entry holds the context's function constructor itself, not a delegate.
        FastAddProperty(ResourceStrings.Lookup(-467440584), GetContext().GetFunctionConstructor(), true, false, true);
        FastAddProperty(ResourceStrings.Lookup(-467440599), new DelegateFunction(GetContext(), ToFunctionString), true, false, true);
        FastAddProperty(ResourceStrings.Lookup(-467445129), new DelegateFunction(GetContext(), Apply, 2), true, false, true);
        // Call: the first argument becomes the receiver and the rest are forwarded; an empty
        // argument array is passed on unchanged.
        FastAddProperty(ResourceStrings.Lookup(-467445245), new DelegateFunction(GetContext(), (thisObject, arguments) =>
        {
            // A receiver that is not an IFunctionInvoker goes to ThrowCallTypeError, which throws
            // the context's type error.
            IFunctionInvoker function = thisObject.TryCast<IFunctionInvoker>(ThrowCallTypeError);
            FormulaValue thisArgument = FormulaArguments.At(arguments, 0);

            return function.Invoke(thisArgument, arguments.Length == 0 ? arguments : arguments.Skip(1).ToArray());
        }, 1), true, false, true);
        FastAddProperty(ResourceStrings.Lookup(-467445218), new DelegateFunction(GetContext(), Bind, 1), true, false, true);
    }

    /// <summary>
    /// Returns StoreDefaults.DefaultSortOrder whatever the receiver and arguments are.
    /// </summary>
    public override FormulaValue Invoke(FormulaValue thisObject, FormulaValue[] arguments)
    {
        return StoreDefaults.DefaultSortOrder;
    }

    #endregion Public Method(s)

    #region Private Method(s)

    /// <summary>
    /// Stores the original receiver as primary target, the first argument as secondary target and
    /// the remaining arguments as items, to be used when the bound function runs.
    /// </summary>
    private FormulaValue Bind(FormulaValue thisObject, FormulaValue[] arguments)
    {
        IFunctionInvoker target = thisObject.TryCast<IFunctionInvoker>(ThrowBindTypeError);
        FormulaValue thisArgument = FormulaArguments.At(arguments, 0);

        var boundFunction = new BoundFunction(GetContext());
        boundFunction.SetExtensible(true);
        boundFunction.SetPrimaryTarget(thisObject);
        boundFunction.SetSecondaryTarget(thisArgument);
        boundFunction.SetItems(arguments.Skip(1).ToArray());
        boundFunction.SetPrototype(GetContext().GetFunctionConstructor().GetPrototypeObject());

        // Only a FunctionBase target has the keyed value to read; any other invoker gives the
        // bound function 0.
        var targetFunction = target as FunctionBase;
        if (targetFunction != null)
        {
            // Subtracts the number of pre-bound arguments and clamps at 0: a target value of 3
            // bound with (thisArg, a) gives 3 - 1 = 2, and a value of 1 bound with (thisArg, a, b)
            // gives max(-1, 0) = 0.
            double length = FormulaTypeConversion.ToNumber(targetFunction.ResolveName(ResourceStrings.Lookup(-467440394))) - (arguments.Length - 1);
            boundFunction.FastAddProperty(ResourceStrings.Lookup(-467440394), Math.Max(length, 0d), false, false, false);
        }
        else
        {
            boundFunction.FastAddProperty(ResourceStrings.Lookup(-467440394), 0, false, false, false);
        }

        // Two more keys get the constructor's type-error function in both accessor slots of their
        // AttributeSet.
        FunctionBase throwTypeError = GetContext().GetFunctionConstructor().GetThrowTypeError();
        boundFunction.DefineOwnProperty(ResourceStrings.Lookup(-467440484), new AttributeSet(throwTypeError, throwTypeError, false, false), false);
        boundFunction.DefineOwnProperty(ResourceStrings.Lookup(-467440410), new AttributeSet(throwTypeError, throwTypeError, false, false), false);

        return boundFunction;
    }

    private FormulaValue ToFunctionString(FormulaValue thisObject, FormulaValue[] arguments)
    {
        // Any receiver that is not a FunctionBase throws the context's type error; every function
        // otherwise yields the same formatted resource string.
        if (!thisObject.Is<FunctionBase>())
            throw new ErrorDetailException(GetContext().GetTypeError(), ResourceStrings.Lookup(-467445227));

        return string.Format(ResourceStrings.Lookup(-467445195));
    }

    private FormulaValue Apply(FormulaValue thisObject, FormulaValue[] arguments)
    {
        IFunctionInvoker function = thisObject.TryCast<IFunctionInvoker>(value =>
        {
            throw new ErrorDetailException(GetContext().GetTypeError());
        });
        FormulaValue thisArgument = FormulaArguments.At(arguments, 0);
        FormulaValue argumentArray = FormulaArguments.At(arguments, 1);

        // If the second argument is either of these two values by reference, the target runs with
        // FormulaArguments.Empty and nothing is read from it.
        if (ReferenceEquals(argumentArray, DefaultSettings.DefaultMode) || ReferenceEquals(argumentArray, StoreDefaults.DefaultSortOrder))
            return function.Invoke(thisArgument, FormulaArguments.Empty);

        // Any other second argument must be a FormulaExpression, or the context's type error is
        // thrown.
        FormulaExpression argumentObject = argumentArray.TryCast<FormulaExpression>(value =>
        {
            throw new ErrorDetailException(GetContext().GetTypeError());
        });

        // The keyed value, converted with ToUInt32, gives the count; elements are then read by
        // decimal index name, so a count of 2 reads "0" and then "1".
        uint length = FormulaTypeConversion.ToUInt32(argumentObject.ResolveName(ResourceStrings.Lookup(-467440394)));
        var items = new List<FormulaValue>();
        for (int index = 0; index < length; index++)
        {
            items.Add(argumentObject.ResolveName(index.ToString()));
        }

        return function.Invoke(thisArgument, items.ToArray());
    }

    /// <summary>
    /// ThrowBindTypeError and ThrowCallTypeError act the same; each is handed to TryCast as the
    /// failure callback.
    /// </summary>
    private void ThrowBindTypeError(FormulaValue value)
    {
        throw new ErrorDetailException(GetContext().GetTypeError());
    }

    private void ThrowCallTypeError(FormulaValue value)
    {
        throw new ErrorDetailException(GetContext().GetTypeError());
    }

    #endregion Private Method(s)
}
