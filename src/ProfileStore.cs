using System.Linq;

/// <summary>
/// Settings store that keeps each setting as an attribute on the formula it wraps.
/// </summary>
internal sealed class ProfileStore : SettingsStoreBase
{
    private readonly FormulaExpression Formula;

    private readonly bool UseFormulaAsDefault;

    public ProfileStore(Context context, FormulaExpression formula, bool useFormulaAsDefault)
        : base(context)
    {
        Formula = formula;
        UseFormulaAsDefault = useFormulaAsDefault;
    }

    public override bool ContainsSetting(string name)
    {
        return Formula.IsDefined(name);
    }

    public override void StoreFlag(string name, bool value = true)
    {
        // Flags are stored as attributes with the default sort order; the final true is passed as
        // the overwrite argument.
        Formula.SetAttributes(name, new AttributeSet(StoreDefaults.DefaultSortOrder, true, true, value), true);
    }

    public override void StoreValue(string name, FormulaValue value, bool overwrite)
    {
        Formula.SetValue(name, value, overwrite);
    }

    /// <summary>
    /// A missing name either throws or quietly yields the default sort order, depending on
    /// throwIfMissing.
    /// </summary>
    public override FormulaValue LoadValue(string name, bool throwIfMissing)
    {
        if (Formula.IsDefined(name))
        {
            return Formula.GetValue(name);
        }

        if (throwIfMissing)
        {
            throw new ErrorDetailException(GetContext().GetReferenceError());
        }

        return StoreDefaults.DefaultSortOrder;
    }

    /// <summary>
    /// Deletes the property of that name from the formula object; false when it cannot be deleted.
    /// </summary>
    public override bool DeleteSetting(string name)
    {
        return Formula.DeleteProperty(name, false);
    }

    public override FormulaValue GetDefaultValue()
    {
        if (UseFormulaAsDefault)
        {
            return new FormulaValue(Formula);
        }

        return StoreDefaults.DefaultSortOrder;
    }

    public override string[] GetSettingNames()
    {
        // A null formula gives an empty array here, although the other members use the formula
        // without a null check.
        if (Formula != null)
        {
            return Formula.GetAttributes().Select(pair => pair.Key).ToArray();
        }

        return new string[0];
    }
}
