/*
 * Editable setting item exposing its value as a string property.
 */
using System.ComponentModel;

public interface ITextSetting : ISettingItem, IEditableObject {
    string SettingPropertyValueAsString { get; set; }
}
