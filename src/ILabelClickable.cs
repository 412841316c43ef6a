/*
 * Clickable-label contract: a command plus the property path of that command's parameter.
 */
using System.Windows.Input;

public interface ILabelClickable
{
    string LabelClickCommandParameterPropertyPath { get; }
    ICommand LabelClickCommand { get; }
}
