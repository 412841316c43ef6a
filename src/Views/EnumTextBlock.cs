/*
 * A TextBlock that shows an enum value. When EnumValue changes, it looks the value up in
 * EnumDisplayCache, copies the entry's Display text into Text and puts its Description into
 * ToolTip.
 */
namespace Views
{
    using System.Windows;
    using System.Windows.Controls;

    public sealed class EnumTextBlock : TextBlock
    {
        public static readonly DependencyProperty EnumValueProperty = DependencyProperty.Register(nameof(EnumValue), typeof(System.Enum), typeof(EnumTextBlock), new FrameworkPropertyMetadata(null, EnumValuePropertyChanged));

        public System.Enum EnumValue { get { return (System.Enum)GetValue(EnumValueProperty); } set { SetValue(EnumValueProperty, value); } }

        private static void EnumValuePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var uscBinder = (EnumTextBlock)o;

            // Setting EnumValue to null leaves the previous Text and ToolTip in place.
            if (uscBinder.EnumValue != null)
            {
                var descr = EnumDisplayCache.GetDisplay(uscBinder.EnumValue);
                uscBinder.Text = descr.Display;
                uscBinder.ToolTip = descr.Description;
            }
        }
    }
}
