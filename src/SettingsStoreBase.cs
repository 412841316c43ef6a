/// <summary>
/// Abstract formula expression over a named settings store: subclasses check for, store, load and
/// delete settings by name, list the names and give a default value. StoreValue and LoadValue take
/// a persist flag.
/// </summary>
internal abstract class SettingsStoreBase : FormulaExpression
{
    protected SettingsStoreBase(Context context) : base(context)
    {
    }

    public abstract bool ContainsSetting(string name);
    public abstract void StoreFlag(string name, bool value);
    public abstract void StoreValue(string name, FormulaValue value, bool persist);
    public abstract FormulaValue LoadValue(string name, bool persist);
    public abstract bool DeleteSetting(string name);
    public abstract FormulaValue GetDefaultValue();
    public abstract string[] GetSettingNames();
}
