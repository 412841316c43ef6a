/*
 * Editable setting item whose value is a string.
 */
using System.ComponentModel;

public interface IStringPreference : ISettingItem, IEditableObject {
    string SettingPropertyValue { get; set; }
}
