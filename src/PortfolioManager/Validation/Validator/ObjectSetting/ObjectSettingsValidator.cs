/*
 * Runs each setting's own validation against a map of every setting's current value, so one
 * setting's check can depend on the others. Each non-empty message becomes an error under the
 * caller's name.
 */
using System.Collections.Generic;
using System.Linq;

namespace PortfolioManager.Validation.Validator.ObjectSetting;

public sealed class ObjectSettingsValidator : ValidatorBase
{
    public ObjectSettingsValidator(string name, IReadOnlyCollection<ISettingItem> classCustomSettings)
    {
        // ToDictionary throws an ArgumentException if two settings share a property name. The map
        // is built once and passed to every setting.
        Dictionary<string, object> objects = classCustomSettings.ToDictionary((ISettingItem setting) => setting.SettingPropertyName, (ISettingItem setting) => setting.SettingPropertyValueAsObject);
        foreach (ISettingItem classCustomSetting in classCustomSettings)
        {
            OptionalString error = classCustomSetting.ValidateSettings(objects);
            if (error.HasText)
            {
                AddError(name, error.Text);
            }
        }
    }
}
