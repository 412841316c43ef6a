using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.ObjectSetting;

/// <summary>
/// Loads, saves and removes the saved settings of one plug-in (a data feed, a CSV source, a chart
/// engine): one settings record per key, holding one typed value row per setting. The changes are
/// made in the session's unit of work; the caller's refresh of the session commits them.
/// </summary>
public sealed class PluginSettingsEditor
{
    private readonly IDataSession _session;
    private readonly ChartEngine _key;
    private readonly bool _inTransaction;
    private ObservableRangeCollection<ISettingItem> _pendingSettings;

    public PluginSettingsEditor(IDataSession session, ChartEngine key, bool inTransaction)
    {
        _session = session;
        _key = key;
        _inTransaction = inTransaction;
    }

    /// <summary>
    /// Whether settings were saved under the key, so a first run keeps the defaults.
    /// </summary>
    public static bool HasSavedSettings(IDataSession session, bool inTransaction, ChartEngine key)
    {
        return new PluginSettingsEditor(session, key, inTransaction).FindRecord() != null;
    }

    public IDataSession GetDataSession()
    {
        return _session;
    }

    /// <summary>
    /// Gives each setting its saved value; settings without a saved value, or with a value of
    /// another type, keep the value they have.
    /// </summary>
    public void LoadSettings(ObservableRangeCollection<ISettingItem> settings)
    {
        ObjectSettingObject record = FindRecord();
        if (record == null)
        {
            return;
        }
        foreach (ISettingItem setting in settings)
        {
            SavedSettingValueBaseObject saved = record.SavedSettingValueBaseObjects.FirstOrDefault(o => o.SettingPropertyName == setting.SettingPropertyName);
            if (saved != null && TryReadValue(saved, setting, out object value))
            {
                WriteSettingValue(setting, value);
            }
        }
    }

    /// <summary>
    /// Replaces the saved values of the key by the current values of the settings; the record is
    /// made on the first save.
    /// </summary>
    public void SaveSettings(ObservableRangeCollection<ISettingItem> settings)
    {
        UnitOfWork unitOfWork = _session.CreateUnitOfWork();
        ObjectSettingObject record = FindRecord();
        if (record == null)
        {
            record = new ObjectSettingObject(unitOfWork);
            record.ObjectID = _key.KeyText();
        }
        foreach (SavedSettingValueBaseObject saved in record.SavedSettingValueBaseObjects.ToList())
        {
            saved.Delete();
        }
        foreach (ISettingItem setting in settings)
        {
            SavedSettingValueBaseObject saved = CreateValue(unitOfWork, setting.SettingPropertyValueAsObject);
            saved.SettingPropertyName = setting.SettingPropertyName;
            saved.ObjectSettingObject = record;
        }
    }

    /// <summary>
    /// Deletes the key's record; its values go with it.
    /// </summary>
    public void RemoveSettings()
    {
        ObjectSettingObject record = FindRecord();
        if (record != null)
        {
            record.Delete();
        }
    }

    /// <summary>
    /// The settings the next Execute saves.
    /// </summary>
    public void SetSettings(ObservableRangeCollection<ISettingItem> settings)
    {
        _pendingSettings = settings;
    }

    /// <summary>
    /// Saves the settings given by SetSettings and commits; a failure is handed back, not thrown.
    /// </summary>
    public ExecuteResult Execute()
    {
        try
        {
            if (_pendingSettings == null)
            {
                throw new InvalidOperationException("No settings were given to save.");
            }
            SaveSettings(_pendingSettings);
            _session.CreateUnitOfWork().CommitChanges();
            return new ExecuteResult(null);
        }
        catch (Exception exception)
        {
            return new ExecuteResult(exception);
        }
    }

    private ObjectSettingObject FindRecord()
    {
        string objectId = _key.KeyText();
        return new XPQuery<ObjectSettingObject>(_session.CreateUnitOfWork(), _inTransaction).FirstOrDefault(o => o.ObjectID == objectId);
    }

    private static SavedSettingValueBaseObject CreateValue(UnitOfWork unitOfWork, object value)
    {
        switch (value)
        {
            case bool b:
                return new BoolSavedSettingValueObject(unitOfWork) { Value = b };
            case int i:
                return new IntegerSavedSettingValueObject(unitOfWork) { Value = i };
            case double d:
                return new DoubleSavedSettingValueObject(unitOfWork) { Value = d };
            case float f:
                return new FloatSavedSettingValueObject(unitOfWork) { Value = f };
            case DateTime dateTime:
                return new DateTimeSavedSettingValueObject(unitOfWork) { Value = dateTime };
            case Enum e:
                return new EnumSavedSettingValueObject(unitOfWork) { Value = e.ToString() };
            default:
                // Text and any other value are kept as text.
                return new StringSavedSettingValueObject(unitOfWork) { Value = value?.ToString() };
        }
    }

    /// <summary>
    /// The saved value in the type of the setting's current value; false when they do not match.
    /// </summary>
    private static bool TryReadValue(SavedSettingValueBaseObject saved, ISettingItem setting, out object value)
    {
        Type type = setting.SettingPropertyValueAsObject?.GetType() ?? typeof(string);
        switch (saved)
        {
            case BoolSavedSettingValueObject b when type == typeof(bool):
                value = b.Value;
                return true;
            case IntegerSavedSettingValueObject i when type == typeof(int):
                value = i.Value;
                return true;
            case DoubleSavedSettingValueObject d when type == typeof(double):
                value = d.Value;
                return true;
            case FloatSavedSettingValueObject f when type == typeof(float):
                value = f.Value;
                return true;
            case DateTimeSavedSettingValueObject dateTime when type == typeof(DateTime):
                value = dateTime.Value;
                return true;
            case EnumSavedSettingValueObject e when type.IsEnum && Enum.IsDefined(type, e.Value ?? string.Empty):
                value = Enum.Parse(type, e.Value);
                return true;
            case StringSavedSettingValueObject s when type == typeof(string):
                value = s.Value;
                return true;
        }
        value = null;
        return false;
    }

    /// <summary>
    /// The settings expose their value for writing only on their typed class (SettingItem's
    /// SettingPropertyValue).
    /// </summary>
    private static void WriteSettingValue(ISettingItem setting, object value)
    {
        var property = setting.GetType().GetProperty("SettingPropertyValue");
        if (property != null && property.CanWrite)
        {
            property.SetValue(setting, value);
        }
    }

    /// <summary>
    /// The outcome of Execute: success, or the exception that stopped the save.
    /// </summary>
    public sealed class ExecuteResult
    {
        private readonly Exception _error;

        public ExecuteResult(Exception error)
        {
            _error = error;
        }

        public bool IsSuccess => _error == null;

        public void ThrowOnError()
        {
            if (_error != null)
            {
                throw new InvalidOperationException(_error.Message, _error);
            }
        }
    }
}
