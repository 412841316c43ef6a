/*
 * Builds the date constructor object for a formula runtime and turns dates, strings and numeric
 * components into time values counted in milliseconds from the Unix epoch. Create(Context) must
 * run first: it wires up the paired DatePrototype as owner, which later methods read through
 * GetOwner for prototypes and local-to-UTC adjustment. RegisterFunctions then attaches the parse,
 * UTC-construct and current-time functions as properties. Create(arguments) routes each argument
 * shape to ParseDate, ComputeTime or a ToDateValue overload.
 */
using System;
using System.Globalization;

#region Sealed, internal and private types

internal sealed partial class DateFunctions : FunctionBase, IExpressionCombiner
{
    #region Private

    /// <summary>
    /// Paired prototype, null until Create(Context) calls SetOwner; every ToDateValue overload and
    /// both local-time paths read it.
    /// </summary>
    private DatePrototype _owner;

    #endregion

    #region Internal

    /// <summary>
    /// Unix epoch in UTC; time values are millisecond offsets from this instant, negative before
    /// it.
    /// </summary>
    internal static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    #endregion

    #region Public

    public DatePrototype GetOwner() => this._owner;

    /// <summary>
    /// SetOwner runs before the second FastAddProperty, so GetOwner there returns the new prototype
    /// rather than null.
    /// </summary>
    public static DateFunctions Create(Context context)
    {
        var functions = new DateFunctions(context);

        functions.SetExtensible(true);
        functions.SetPrototype(context.GetFunctionConstructor().GetPrototypeObject());
        functions.SetOwner(DatePrototype.CreatePrototype(context, functions));

        // Both properties added here pass false for all three flags, whereas RegisterFunctions
        // passes true, false, true.
        functions.FastAddProperty(ResourceStrings.Lookup(-467440394),
                      (FormulaValue)7d,
                      false,
                      false,
                      false);

        functions.FastAddProperty(ResourceStrings.Lookup(-467440455),
                      (FormulaValue)functions.GetOwner(),
                      false,
                      false,
                      false);

        return functions;
    }

    /// <summary>
    /// Each DelegateFunction receives a method or lambda plus a number matching how many arguments
    /// it reads: 1, 7 and 0.
    /// </summary>
    public void RegisterFunctions()
    {
        this.FastAddProperty(ResourceStrings.Lookup(-467442857),
                 (FormulaValue)new DelegateFunction(this.GetContext(), this.ParseDate, 1),
                 true,
                 false,
                 true);

        this.FastAddProperty(ResourceStrings.Lookup(-467442845),
                 (FormulaValue)new DelegateFunction(this.GetContext(), this.MakeUtcDate, 7),
                 true,
                 false,
                 true);

        // Floors the milliseconds elapsed since Epoch, so 1500.7 ms past the epoch yields 1500.
        this.FastAddProperty(ResourceStrings.Lookup(-467442823),
                 (FormulaValue)new DelegateFunction(this.GetContext(),
                                                                      (thisValue, arguments) => (FormulaValue)Math.Floor((DateTime.UtcNow - Epoch).TotalMilliseconds),
                                                                      0),
                 true,
                 false,
                 true);
    }

    /// <summary>
    /// Calling the object directly ignores thisValue and arguments and hands a date built by Create
    /// to the owner's ToString.
    /// </summary>
    public override FormulaValue Invoke(FormulaValue thisValue,
                                        FormulaValue[] arguments)
    {
        var now = (FormulaValue)this.Create(FormulaArguments.Empty);

        return this.GetOwner().ToString(now, FormulaArguments.Empty);
    }

    /// <summary>
    /// Zero arguments give the current UTC time, one argument is a date, string or number, and two
    /// or more are date components handed to ComputeTime as local time.
    /// </summary>
    public FormulaExpression Create(FormulaValue[] arguments)
    {
        if (arguments.Length == 0)
        {
            return this.ToDateValue(DateTime.UtcNow);
        }

        if (arguments.Length == 1)
        {
            var first = FormulaArguments.GetItem(arguments, 0);

            // A value that is already a DateObject is returned through its AsExtended rather than rebuilt.
            if (first.Is<DateObject>())
            {
                return first.AsExtended();
            }

            var primitive = FormulaTypeConversion.Coerce(first, ConvertOption.None);

            // When it is a string, the value goes through ParseDate; otherwise its number is used
            // directly as milliseconds.
            if (primitive.IsString())
            {
                // ParseDate ignores its thisValue, so the first argument only fills that slot; a
                // parse failure yields NaN, which then goes on to TimeClip.
                double parsed = this.ParseDate(StoreDefaults.DefaultSortOrder,
                                               FormulaArguments.ArgumentList(new FormulaValue[] { primitive })).GetDouble();

                return this.ToDateValue(parsed);
            }

            return this.ToDateValue(FormulaTypeConversion.ToDouble(primitive));
        }

        // Only reached with two or more arguments, so year and month are both present when
        // ComputeTime reads indexes 0 and 1.
        double time = this.ComputeTime(arguments, false);

        return this.ToDateValue(time);
    }

    /// <summary>
    /// UtcDateTime has Kind Utc, so the offset is already folded in and ToTimeValue applies no
    /// local adjustment.
    /// </summary>
    public DateObject ToDateValue(DateTimeOffset value) => this.ToDateValue(value.UtcDateTime);

    /// <summary>
    /// Uses ToTimeValue, so a Local-kind value is shifted by LocalToUtc and the result is floored
    /// to whole milliseconds.
    /// </summary>
    public DateObject ToDateValue(DateTime value)
    {
        var date = new DateObject(this.GetContext());

        date.SetPrototype(this.GetOwner());
        date.SetTimeValue(this.ToTimeValue(value));
        date.SetExtensible(true);

        return date;
    }

    public DateObject ToDateValue(double value)
    {
        var date = new DateObject(this.GetContext());

        date.SetPrototype(this.GetOwner());
        // The number is only passed through TimeClip; unlike the DateTime overload it gets no local
        // adjustment.
        date.SetTimeValue(DatePrototype.TimeClip(value));
        date.SetExtensible(true);

        return date;
    }

    #endregion

    #region Private

    private void SetOwner(DatePrototype owner)
    {
        this._owner = owner;
    }

    /// <summary>
    /// Tries three stages in order: the first format list with AssumeUniversal so offset-free text
    /// counts as UTC, then the second list, then a general invariant-culture parse; the first
    /// success wins.
    /// </summary>
    private FormulaValue ParseDate(FormulaValue thisValue,
                                   FormulaValue[] arguments)
    {
        string text = FormulaTypeConversion.ToText(FormulaArguments.GetItem(arguments, 0));

        DateTime parsed;

        var universalFormats = new[]
        {
            ResourceStrings.Lookup(-467442825),
            ResourceStrings.Lookup(-467442927),
            ResourceStrings.Lookup(-467442881),
            ResourceStrings.Lookup(-467443514),
            ResourceStrings.Lookup(-467443497),
            ResourceStrings.Lookup(-467443487),
        };

        if (!DateTime.TryParseExact(text,
                                    universalFormats,
                                    CultureInfo.InvariantCulture,
                                    DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal,
                                    out parsed))
        {
            var otherFormats = new[]
            {
                ResourceStrings.Lookup(-467443460),
                ResourceStrings.Lookup(-467443558),
                ResourceStrings.Lookup(-467443552),
                ResourceStrings.Lookup(-467443638),
                ResourceStrings.Lookup(-467443620),
                ResourceStrings.Lookup(-467443616),
                ResourceStrings.Lookup(-467443596),
                ResourceStrings.Lookup(-467443694),
                ResourceStrings.Lookup(-467443656),
                ResourceStrings.Lookup(-467443262),
                ResourceStrings.Lookup(-467443244),
                ResourceStrings.Lookup(-467443208),
                ResourceStrings.Lookup(-467443316),
                ResourceStrings.Lookup(-467443300),
                ResourceStrings.Lookup(-467443284),
                ResourceStrings.Lookup(-467443266),
                ResourceStrings.Lookup(-467443384),
                ResourceStrings.Lookup(-467443388),
                ResourceStrings.Lookup(-467443351),
                ResourceStrings.Lookup(-467443330),
                ResourceStrings.Lookup(-467443448),
            };

            if (!DateTime.TryParseExact(text,
                                        otherFormats,
                                        CultureInfo.InvariantCulture,
                                        DateTimeStyles.AdjustToUniversal,
                                        out parsed) &&
                !DateTime.TryParse(text,
                                   CultureInfo.InvariantCulture,
                                   DateTimeStyles.AdjustToUniversal,
                                   out parsed))
            {
                // NaN signals an unparseable string to callers such as Create, which pass it on to
                // ToDateValue.
                return (FormulaValue)double.NaN;
            }
        }

        // Unspecified results are treated as local time, so ToTimeValue applies the owner's LocalToUtc
        // adjustment.
        if (parsed.Kind == DateTimeKind.Unspecified)
        {
            parsed = DateTime.SpecifyKind(parsed, DateTimeKind.Local);
        }

        return (FormulaValue)this.ToTimeValue(parsed);
    }

    /// <summary>
    /// Same component rules as Create with several arguments, but the components are read as UTC
    /// and the result is a plain number rather than a DateObject.
    /// </summary>
    private FormulaValue MakeUtcDate(FormulaValue thisValue,
                                     FormulaValue[] arguments)
    {
        return (FormulaValue)DatePrototype.TimeClip(this.ComputeTime(arguments, true));
    }

    private double ComputeTime(FormulaValue[] arguments,
                               bool isUtc)
    {
        // Any argument that is NaN or outside the int range makes the whole result NaN before any
        // component is read, including arguments beyond the seventh.
        for (int index = 0; index < arguments.Length; index++)
        {
            double number = FormulaTypeConversion.ToDouble(FormulaArguments.GetItem(arguments, index));

            if (double.IsNaN(number) || number > int.MaxValue || number < int.MinValue)
            {
                return double.NaN;
            }
        }

        double year = FormulaTypeConversion.ToWholeDouble(FormulaArguments.GetItem(arguments, 0));
        double month = FormulaTypeConversion.ToWholeDouble(FormulaArguments.GetItem(arguments, 1));
        // Missing trailing components default to day 1 and zero time, so (2020, 5) means day 1 at
        // 00:00:00.000.
        double day = arguments.Length > 2 ? FormulaTypeConversion.ToWholeDouble(FormulaArguments.GetItem(arguments, 2)) : 1d;
        double hours = arguments.Length > 3 ? FormulaTypeConversion.ToWholeDouble(FormulaArguments.GetItem(arguments, 3)) : 0d;
        double minutes = arguments.Length > 4 ? FormulaTypeConversion.ToWholeDouble(FormulaArguments.GetItem(arguments, 4)) : 0d;
        double seconds = arguments.Length > 5 ? FormulaTypeConversion.ToWholeDouble(FormulaArguments.GetItem(arguments, 5)) : 0d;
        double milliseconds = arguments.Length > 6 ? FormulaTypeConversion.ToWholeDouble(FormulaArguments.GetItem(arguments, 6)) : 0d;

        // Two-digit years are taken as 1900s: 95 becomes 1995, while 100 and negative years stay
        // as given.
        if (year >= 0d && year <= 99d)
        {
            year += 1900d;
        }

        double datePart = DatePrototype.MakeDay(year, month, day);
        double timePart = DatePrototype.MakeTime(hours, minutes, seconds, milliseconds);
        double time = DatePrototype.MakeDate(datePart, timePart);

        // Local input goes through the owner's LocalToUtc; MakeUtcDate passes isUtc true and skips it.
        return DatePrototype.TimeClip(isUtc ? time : this.GetOwner().LocalToUtc(time));
    }

    /// <summary>
    /// Only the Local kind gets LocalToUtc; Utc and Unspecified values are measured as they are.
    /// </summary>
    private double ToTimeValue(DateTime value)
    {
        // DateTime subtraction ignores Kind, so a local value is first measured as if it were UTC
        // and then passed to LocalToUtc.
        double milliseconds = (value - Epoch).TotalMilliseconds;

        if (value.Kind == DateTimeKind.Local)
        {
            milliseconds = this.GetOwner().LocalToUtc(milliseconds);
        }

        // Flooring drops sub-millisecond ticks, so 1000.4 ms becomes 1000 and -0.5 becomes -1.
        return Math.Floor(milliseconds);
    }

    #endregion
}

#endregion
