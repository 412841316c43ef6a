using System.Collections;
using System.Windows;

namespace Views
{
    /// <summary>
    /// Dependency properties shared by several views: the brokerage formulas a trade view offers
    /// (each view adds itself as owner), a bound value, and the trigger property whose change makes
    /// a BindingPreserver restore the bindings it keeps for a type.
    /// </summary>
    public abstract class BindingsBase : DependencyObject
    {
        public static readonly DependencyProperty BrokerageFormulaObjectsProperty =
            DependencyProperty.Register("BrokerageFormulaObjects", typeof(IEnumerable), typeof(BindingsBase), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(BindingsBase), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty Preserver =
            DependencyProperty.Register("Preserver", typeof(object), typeof(BindingsBase), new FrameworkPropertyMetadata(null));
    }
}
