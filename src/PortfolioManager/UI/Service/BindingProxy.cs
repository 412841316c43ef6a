/*
 * A Freezable holding any object in Data, the usual WPF way to expose a bound value from resources
 * to elements outside the visual tree.
 */
using System.Windows;


namespace PortfolioManager.UI.Service
{
    public class BindingProxy : Freezable
    {
        /// <summary>
        /// Freezable requires this factory so clones of the proxy are also BindingProxy instances.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        public static readonly DependencyProperty DataProperty = DependencyProperty.Register(
            nameof(Data), typeof(object),
            typeof(BindingProxy), new UIPropertyMetadata(null));

        public object Data
        {
            get => GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }
    }
}
