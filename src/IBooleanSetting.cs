/*
 * Editable setting item whose value is a bool, with begin, end and cancel edit support.
 */
using System.ComponentModel;

public interface IBooleanSetting : ISettingItem, IEditableObject
{
    bool SettingPropertyValue { get; set; }
}
