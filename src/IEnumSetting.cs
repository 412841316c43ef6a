/*
 * Editable setting item whose value is read and written as a string.
 */
using System.ComponentModel;

public interface IEnumSetting : ISettingItem, IEditableObject
{
    string SettingPropertyValueAsString { get; set; }
}
