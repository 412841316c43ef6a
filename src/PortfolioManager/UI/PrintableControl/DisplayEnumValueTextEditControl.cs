/*
 * A DevExpress text editor whose Text and ToolTip are set from an enum value, using the display
 * text and description returned by EnumDisplayCache.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Editors;


namespace PortfolioManager.UI.PrintableControl
{
    public sealed class DisplayEnumValueTextEditControl : TextEdit
    {
        public static readonly DependencyProperty EnumValueProperty =
            DependencyProperty.Register(
                nameof(EnumValue),
                typeof(Enum),
                typeof(DisplayEnumValueTextEditControl),
                new FrameworkPropertyMetadata(null, OnEnumValueChanged));

        public Enum EnumValue
        {
            get => (Enum)GetValue(EnumValueProperty);
            set => SetValue(EnumValueProperty, value);
        }

        private static void OnEnumValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uc = (DisplayEnumValueTextEditControl)d;

            // Setting EnumValue to null leaves the last Text and ToolTip in place instead of
            // clearing them.
            if (uc.EnumValue != null)
            {
                var enumDisplay = EnumDisplayCache.GetDisplay(uc.EnumValue);
                uc.Text = enumDisplay.Display;
                uc.ToolTip = enumDisplay.Description;
            }
        }
    }
}
