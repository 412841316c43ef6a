/*
 * Editable setting item whose value is an int.
 */
using System.ComponentModel;

public interface IIntSetting : ISettingItem, IEditableObject {
    int SettingPropertyValue { get; set; }
}
