using System.Windows;
using PortfolioManager.DatabaseModel;

namespace Views
{
    public sealed partial class CurrencyTextControl : ObservableViewBase
    {
        /// <summary>
        /// Alignment defaults to Left when nothing sets it.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register("TextAlignment",
            typeof(TextAlignment), typeof(CurrencyTextControl),
            new PropertyMetadata(TextAlignment.Left));

        /// <summary>
        /// Registered without metadata, so CurrencyObject defaults to null and nothing reacts when
        /// it changes.
        /// </summary>
        public static readonly DependencyProperty CurrencyObjectProperty = DependencyProperty.Register(
            "CurrencyObject", typeof(CurrencyObject), typeof(CurrencyTextControl));

        public CurrencyTextControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These wrappers only forward to the dependency property; bindings and styles bypass them.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get => (TextAlignment)GetValue(TextAlignmentProperty);

            set => SetValue(TextAlignmentProperty, value);
        }

        public CurrencyObject CurrencyObject
        {
            get => (CurrencyObject)GetValue(CurrencyObjectProperty);

            set => SetValue(CurrencyObjectProperty, value);
        }
    }
}
