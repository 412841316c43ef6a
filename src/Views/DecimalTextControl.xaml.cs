/*
 * A user control that passes three values through WPF dependency properties: a printing-mode flag,
 * a style for its text editor and the value to show. Each CLR wrapper only calls GetValue or
 * SetValue, so bindings, styles and inherited values all go through the property system.
 */
using DevExpress.Data.Printing;
using DevExpress.Xpf.Printing;
using System.Windows;

namespace Views
{
    public sealed partial class DecimalTextControl : ObservableViewBase
    {
        public DecimalTextControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The metadata default is false, so the control is in normal mode until something sets the
        /// flag.
        /// </summary>
        public static readonly DependencyProperty IsPrintingModeProperty =
            DependencyProperty.Register(nameof(IsPrintingMode), typeof(bool),
                typeof(DecimalTextControl), new PropertyMetadata(false));

        public static readonly DependencyProperty TextEditStyleProperty =
            DependencyProperty.Register(nameof(TextEditStyle), typeof(Style), typeof(DecimalTextControl));

        /// <summary>
        /// The property is registered as object, so any value type or null is accepted without a
        /// type check.
        /// </summary>
        public static readonly DependencyProperty DecimalValueProperty =
            DependencyProperty.Register(nameof(DecimalValue), typeof(object), typeof(DecimalTextControl));

        public bool IsPrintingMode
        {
            get => (bool)GetValue(IsPrintingModeProperty);
            set => SetValue(IsPrintingModeProperty, value);
        }

        public Style TextEditStyle
        {
            get => (Style)GetValue(TextEditStyleProperty);
            set => SetValue(TextEditStyleProperty, value);
        }

        public object DecimalValue
        {
            get => GetValue(DecimalValueProperty);
            set => SetValue(DecimalValueProperty, value);
        }
    }
}
