/*
 * Editable collection of named settings for an object. Values are read by property name through
 * typed getters. The items are exposed both as an observable list and as a dictionary keyed by
 * name. ReadSettings and RestoreSettings each take the object whose settings are involved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PortfolioManager.ObjectSetting
{
    public interface IObjectSettings : IEditableObject
    {
        string GetStringSettingValue(
            string settingPropertyName
        );

        double GetDoubleSettingValue(
            string settingPropertyName
        );

        float GetFloatSettingValue(
            string settingPropertyName
        );

        int GetIntegerSettingValue(
            string settingPropertyName
        );

        bool GetBoolSettingValue(
            string settingPropertyName
        );

        DateTime GetDateTimeSettingValue(
            string settingPropertyName
        );

        /// <summary>
        /// The struct constraint limits EnumT to value types, not to enums alone.
        /// </summary>
        EnumT GetEnumSettingValue<EnumT>(
            string settingPropertyName
        ) where EnumT : struct;

        /// <summary>
        /// Generic getter for settings whose value is chosen from a list of items.
        /// </summary>
        PropertyT GetSelectItemSettingValue<PropertyT>(
            string settingPropertyName
        );

        void RestoreSettings(
            object o
        );

        void ReadSettings(
            object o
        );

        ObservableRangeCollection<ISettingItem> Settings { get; }

        Dictionary<string, ISettingItem> SettingsDictionary { get; }
    }
}
