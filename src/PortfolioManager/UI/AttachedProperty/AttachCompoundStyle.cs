/*
 * Attached property that applies a CompoundStyle to an element. Setting it binds the element's
 * Style to the CompoundStyle's MergedStyle, so the element picks up each new merge without being
 * set again.
 */
using System.Windows;

namespace PortfolioManager.UI.AttachedProperty
{
    public class AttachCompoundStyle : DependencyObject
    {
        // attached property definition
        public static readonly DependencyProperty AttachedProperty =
            DependencyProperty.RegisterAttached("Attached",
              typeof(CompoundStyle), typeof(AttachCompoundStyle), new PropertyMetadata(null, OnAttachedPropertyChanged));

        // Attached property Get and Set methods
        public static CompoundStyle GetAttached(FrameworkElement obj)
        {
            return (CompoundStyle)obj.GetValue(AttachedProperty);
        }

        public static void SetAttached(FrameworkElement obj, CompoundStyle value)
        {
            obj.SetValue(AttachedProperty, value);
        }

        private static void OnAttachedPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs eventArgs)
        {
            var element = (FrameworkElement)sender;
            var compoundStyle = (CompoundStyle)eventArgs.NewValue;

            // The binding, rather than a one-off copy of the style, is what lets later changes to
            // any style slot reach the element.
            BindingHelper.BindProperty(element, FrameworkElement.StyleProperty, compoundStyle, "MergedStyle", null);
        }
    }
}
