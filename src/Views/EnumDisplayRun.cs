/*
 * A text run that shows a friendly label for an enum value. Whenever the EnumValue dependency
 * property changes, the callback looks up that value's display text and description and copies
 * them into the run's Text and ToolTip.
 */
using System.Windows;
using System.Windows.Documents;

namespace Views
{
    public sealed class EnumDisplayRun : global::System.Windows.Documents.Run
    {
        /// <summary>
        /// The property name is resolved from resources at registration. The callback is attached
        /// here, so it also runs for values that come from bindings.
        /// </summary>
        public static readonly global::System.Windows.DependencyProperty EnumValueProperty = global::System.Windows.DependencyProperty.Register(global::ResourceStrings.Lookup(-467584546), typeof(global::System.Enum), typeof(EnumDisplayRun), new global::System.Windows.FrameworkPropertyMetadata(default(global::System.Enum), new global::System.Windows.PropertyChangedCallback(OnEnumValueChanged)));

        public global::System.Enum EnumValue
        {
            get
            {
                return (global::System.Enum)this.GetValue(EnumValueProperty);
            }
            set
            {
                this.SetValue(EnumValueProperty, value);
            }
        }

        private static void OnEnumValueChanged(global::System.Windows.DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            EnumDisplayRun run = (EnumDisplayRun)sender;
            // Setting the value to null leaves the previous text and tooltip in place.
            if (run.EnumValue != null)
            {
                // Each non-null change triggers a fresh lookup through EnumDisplayCache.
                SelectOption option = EnumDisplayCache.GetDisplay(run.EnumValue);
                run.Text = option.Display;
                run.ToolTip = option.Description;
            }
        }
    }
}
