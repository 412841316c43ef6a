/*
 * Editable setting item whose value is a double.
 */
using System.ComponentModel;

public interface IDoubleSetting : ISettingItem, IEditableObject {
    double SettingPropertyValue { get; set; }
}
