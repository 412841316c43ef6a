/*
 * Editable setting item whose value is a float.
 */
using System.ComponentModel;

public interface IFloatSetting : ISettingItem, IEditableObject
{
    float SettingPropertyValue { get; set; }
}
