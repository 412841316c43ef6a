/*
 * Keeps named settings in a dictionary of ValueSlot entries, each holding a FormulaValue and
 * IsReadOnly and IsSet flags. StoreFlag adds slots with IsReadOnly true, and StoreValue may
 * overwrite those. AddEmptySetting adds slots with IsReadOnly false; StoreValue refuses these, and
 * SetSettingValue fills them.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class SettingsStore : SettingsStoreBase
{
    #region Fields

    /// <summary>
    /// The default comparer makes names case-sensitive, and a duplicate name makes Add throw.
    /// </summary>
    private readonly IDictionary<string, ValueSlot> settings = new Dictionary<string, ValueSlot>();

    #endregion

    #region Constructor

    public SettingsStore(Context context) : base(context)
    {
    }

    #endregion

    #region Methods

    public override bool ContainsSetting(string name)
    {
        return this.settings.ContainsKey(name);
    }

    public override void StoreFlag(string name, bool isSet = false)
    {
        var slot = new ValueSlot
        {
            Value = StoreDefaults.DefaultSortOrder,
            IsSet = isSet,
            IsReadOnly = true
        };
        this.settings.Add(name, slot);
    }

    public override void StoreValue(string name, FormulaValue value, bool throwOnError)
    {
        // An unknown name throws KeyNotFoundException from the indexer before any flag check.
        var slot = this.settings[name];
        // A slot with IsReadOnly false ignores the value silently unless throwOnError is set.
        if (slot.IsReadOnly)
        {
            slot.Value = value;
            return;
        }

        if (throwOnError)
        {
            throw new ErrorDetailException(this.GetContext().GetTypeError(), ResourceStrings.Lookup(-467422538));
        }
    }

    public override FormulaValue LoadValue(string name, bool throwOnError)
    {
        var slot = this.settings[name];
        // ReferenceEquals checks identity with the shared default instance, so an equal but
        // distinct value counts as set.
        if (!slot.IsReadOnly && ReferenceEquals(slot.Value, StoreDefaults.DefaultSortOrder))
        {
            if (throwOnError)
            {
                throw new ErrorDetailException(this.GetContext().GetReferenceError(), ResourceStrings.Lookup(-467422600));
            }

            return StoreDefaults.DefaultSortOrder;
        }

        return slot.Value;
    }

    public override bool DeleteSetting(string name)
    {
        // An unknown name counts as deleted, while a slot whose IsSet is false is kept and reports
        // false.
        if (!this.settings.TryGetValue(name, out var slot)) return true;
        if (!slot.IsSet) return false;

        this.settings.Remove(name);
        return true;
    }

    public override FormulaValue GetDefaultValue()
    {
        return StoreDefaults.DefaultSortOrder;
    }

    public void AddEmptySetting(string name)
    {
        var slot = new ValueSlot
        {
            Value = StoreDefaults.DefaultSortOrder,
            IsReadOnly = false,
            IsSet = false
        };
        this.settings.Add(name, slot);
    }

    public void SetSettingValue(string name, FormulaValue value)
    {
        // This writes regardless of IsReadOnly, and it throws on an unknown name.
        this.settings[name].Value = value;
    }

    public override string[] GetSettingNames()
    {
        return this.settings.Keys.ToArray();
    }

    #endregion
}
