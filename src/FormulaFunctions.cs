using System;
using System.Globalization;

internal sealed partial class FormulaFunctions : FormulaNode
{
    /// <summary>
    /// Builds a node seeded with a zero value and registers the supplied function under a looked-up
    /// name.
    /// </summary>
    public static FormulaFunctions Create(Context context, ValueFunction function)
    {
        FormulaFunctions ext = new FormulaFunctions(context);
        ext.SetPrototype(context.GetObjectConstructor().GetPrototypeObject());
        ext.SetValue((FormulaValue)decimal.Zero);
        ext.SetExtensible(true);
        ext.FastAddProperty(ResourceStrings.Lookup(-467440584), (FormulaValue)function, true, false, true);
        return ext;
    }

    public void RegisterFunctions()
    {
        FastAddProperty(ResourceStrings.Lookup(-467440599), (FormulaValue)new DelegateFunction(GetContext(), new Func<FormulaValue, FormulaValue[], FormulaValue>(FormatAmount)), true, false, true);
        FastAddProperty(ResourceStrings.Lookup(-467440178), (FormulaValue)new DelegateFunction(GetContext(), new Func<FormulaValue, FormulaValue[], FormulaValue>((value, args) =>
        {
            if (!value.IsDecimal() && !value.Is<FormulaNode>())
                throw new ErrorDetailException(GetContext().GetTypeError());

            decimal amount = FormulaTypeConversion.ToDecimal(value);
            // Zero gets its own fixed text rather than a formatted number.
            if (amount.Equals(decimal.Zero))
                return (FormulaValue)ResourceStrings.Lookup(-467442431);

            // Negative amounts are negated and formatted as positive amounts are, with the culture
            // from GetContext, after a fixed prefix.
            if (amount < decimal.Zero)
                return (FormulaValue)(ResourceStrings.Lookup(-467442407) + (-amount).ToString(ResourceStrings.Lookup(-467442415), GetContext().GetCulture()));

            return (FormulaValue)amount.ToString(ResourceStrings.Lookup(-467442415), GetContext().GetCulture());
        })), true, false, true);
        FastAddProperty(ResourceStrings.Lookup(-467442766), (FormulaValue)new DelegateFunction(GetContext(), new Func<FormulaValue, FormulaValue[], FormulaValue>(Unwrap)), true, false, true);
    }

    /// <summary>
    /// Unwraps the value first, so a value that fails the check in Unwrap raises the same error
    /// instead of being formatted.
    /// </summary>
    private FormulaValue FormatAmount(FormulaValue value, FormulaValue[] args)
    {
        return (FormulaValue)FormatDecimal(Unwrap(value, FormulaArguments.Empty).GetDecimal());
    }

    /// <summary>
    /// Passes through a value that passes the IsDecimal check; anything else is run through TryCast with a
    /// callback that throws, so an unusable value ends in ErrorDetailException.
    /// </summary>
    private FormulaValue Unwrap(FormulaValue value, FormulaValue[] args)
    {
        if (value.IsDecimal())
            return value;

        return value.TryCast<FormulaNode>(new Action<FormulaValue>(v =>
        {
            throw new ErrorDetailException(GetContext().GetTypeError());
        })).GetPrimitiveValue();
    }

    /// <summary>
    /// Always uses the invariant culture, so the output never depends on the user's regional
    /// settings.
    /// </summary>
    public static string FormatDecimal(decimal a)
    {
        return a.ToString(ResourceStrings.Lookup(-467442391), CultureInfo.InvariantCulture.NumberFormat);
    }
}
