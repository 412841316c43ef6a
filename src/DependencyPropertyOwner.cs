/*
 * CSV viewer subclass that registers a binding preserver for the template objects property and the
 * selected template object property.
 */
using System.Windows;
using Views;

public sealed class DependencyPropertyOwner : CsvViewer
{
    private static readonly BindingPreserver BindingPreserver =
                                 new BindingPreserver(typeof(DependencyPropertyOwner), CsvDataTemplateObjectsProperty, new DependencyProperty[] { SelectedCsvTemplateDataObjectProperty });
}
