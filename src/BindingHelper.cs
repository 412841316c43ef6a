/*
 * Builds WPF data bindings and property dependency maps, taking property names from lambda
 * expressions or from attributes. RegisterDependency and GetDependencies both fill a
 * PropertyDependencyTree whose key is the property depended on and whose value is the dependent
 * property's name. Every BindProperty overload ends in CreateBinding, which runs the caller's
 * configuration callback first and then sets Source and Path.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

public sealed class BindingHelper
{
    public static void RegisterDependency<PropertyT, TPropertyItDependsOn>(PropertyDependencyTree<string, string> output, Expression<Func<PropertyT>> property, Expression<Func<TPropertyItDependsOn>> propertyItDependsOn)
    {
        var name = ReflectionExtensions.GetMemberName(property);
        var propertyItDependsOnName = ReflectionExtensions.GetMemberName(propertyItDependsOn);
        // The depended-on name is the key. For example, RegisterDependency(tree, () => Total, ()
        // => Price) adds ("Price", "Total").
        output.Add(propertyItDependsOnName, name);
    }

    public static PropertyDependencyTree<string, string> GetDependencies(Type targetType)
    {
        var propertyDependencyTarget = new PropertyDependencyTree<string, string>();
        var properties = targetType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
        foreach (var pi in properties)
        {
            // Only attributes declared directly on the property are read, because inherit is
            // false. A property with two labels is added twice, once under each label.
            var attributes = (FieldLabelAttribute[])pi.GetCustomAttributes(typeof(FieldLabelAttribute), false);
            if (attributes != null)
            {
                foreach (var att in attributes)
                {
                    propertyDependencyTarget.Add(att.GetLabel(), pi.Name);
                }
            }
        }
        return propertyDependencyTarget;
    }

    public static void BindProperty<SourceT, PropertyT>(System.Windows.FrameworkElement targetObject, System.Windows.DependencyProperty targetProperty, SourceT source, Expression<Func<SourceT, PropertyT>> property, Action<System.Windows.Data.Binding> c)
    {
        // The lambda is used only to read the property's name. The binding itself is made from
        // that name string against the given source object.
        BindProperty(targetObject, targetProperty, source, ReflectionExtensions.GetPropertyName(property), c);
    }

    public static void BindProperty<SourceT, PropertyT>(System.Windows.FrameworkContentElement targetObject, System.Windows.DependencyProperty targetProperty, SourceT source, Expression<Func<SourceT, PropertyT>> property, Action<System.Windows.Data.Binding> c)
    {
        BindProperty(targetObject, targetProperty, source, ReflectionExtensions.GetPropertyName(property), c);
    }

    public static void BindProperty(System.Windows.FrameworkElement targetObject, System.Windows.DependencyProperty targetProperty, object source, string sourcePropertyName, Action<System.Windows.Data.Binding> c)
    {
        System.Windows.Data.Binding d = CreateBinding(targetProperty, source, sourcePropertyName, c);

        targetObject.SetBinding(targetProperty, d);
    }

    public static void BindProperty(System.Windows.FrameworkContentElement targetObject, System.Windows.DependencyProperty targetProperty, object source, string sourcePropertyName, Action<System.Windows.Data.Binding> c)
    {
        System.Windows.Data.Binding d = CreateBinding(targetProperty, source, sourcePropertyName, c);

        targetObject.SetBinding(targetProperty, d);
    }

    private static System.Windows.Data.Binding CreateBinding(System.Windows.DependencyProperty targetProperty, object source, string sourcePropertyName, Action<System.Windows.Data.Binding> c)
    {
        System.Windows.Data.Binding d = new System.Windows.Data.Binding();
        if (c != null)
        {
            // The callback runs before Source and Path are assigned, so any values it sets for
            // those two are overwritten. A null callback leaves the binding at its defaults.
            c(d);
        }
        d.Source = source;
        d.Path = new PropertyPath(sourcePropertyName);
        return d;
    }
}
