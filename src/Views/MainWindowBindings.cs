/*
 * Holds one static BindingPreserver for this type, built from the base preserver and ValueProperty
 * alone.
 */
#nullable enable
using System.Windows;


namespace Views
{
   public sealed class MainWindowBindings : BindingsBase
   {
     static readonly BindingPreserver preserver = new BindingPreserver(typeof(MainWindowBindings), BindingsBase.Preserver, new System.Windows.DependencyProperty[]{BindingsBase.ValueProperty});
   }
}
