/*
 * Raises property changes, exposes both .NET data-error interfaces, and self-validates through
 * FluentValidation.
 */
using System.ComponentModel;
using FluentValidation.Results;

public interface ISelfValidating : INotifyPropertyChanged, IDataErrorInfo, INotifyDataErrorInfo {
    ValidationResult SelfValidate();
}
