/*
 * Editable setting item whose value is a DateTime.
 */
using System;
using System.ComponentModel;

public interface IDateTimeSetting : ISettingItem, IEditableObject
{
    DateTime SettingPropertyValue { get; set; }
}
