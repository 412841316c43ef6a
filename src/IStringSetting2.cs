/*
 * Editable setting item whose value is a string.
 */
using System.ComponentModel;

public interface IStringSetting2 : ISettingItem, IEditableObject
{
    string SettingPropertyValue { get; set; }
}
