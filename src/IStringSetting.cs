/*
 * Editable setting item whose value is a string.
 */
using System.ComponentModel;

public interface IStringSetting : ISettingItem, IEditableObject {
    string SettingPropertyValue { get; set; }
}
