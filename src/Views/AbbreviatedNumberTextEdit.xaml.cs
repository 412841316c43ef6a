/*
 * Exposes a nullable long as a bindable dependency property and offers a read-only string made
 * from it by a converter that the constructor creates. Two more bindable properties carry a
 * printing-mode flag and a style for the text edit. AbbreviatedTextValue is registered as
 * depending on NullableLongValue, so it is not tracked on its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Views
{
    public sealed partial class AbbreviatedNumberTextEdit : ObservableViewBase
    {
        /// <summary>
        /// Created once in the constructor, before InitializeComponent, so bindings set up while
        /// the XAML loads find it already set.
        /// </summary>
        private ShortNumberTypeConverter abbreviatedValueConverter;

        public static readonly DependencyProperty IsPrintingModeProperty =
            DependencyProperty.Register(ResourceStrings.GetMessage(-467596008), typeof(bool), typeof(AbbreviatedNumberTextEdit), new PropertyMetadata(false));

        public static readonly DependencyProperty TextEditStyleProperty = DependencyProperty.Register(ResourceStrings.GetMessage(-467595987), typeof(Style), typeof(AbbreviatedNumberTextEdit));

        public static readonly DependencyProperty NullableLongValueProperty =
            DependencyProperty.Register(ResourceStrings.GetMessage(-467584493), typeof(long?), typeof(AbbreviatedNumberTextEdit), new PropertyMetadata(OnTradeChanged));

        public bool IsPrintingMode { get => (bool)GetValue(IsPrintingModeProperty); set => SetValue(IsPrintingModeProperty, value); }
        public Style TextEditStyle { get => (Style)GetValue(TextEditStyleProperty); set => SetValue(TextEditStyleProperty, value); }
        public long? NullableLongValue { get => (long?)GetValue(NullableLongValueProperty); set => SetValue(NullableLongValueProperty, value); }

        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> resultList)
        {
            base.InitializePropertyDependencyTree(resultList);
            // AbbreviatedTextValue has no backing field, so this link is how listeners learn that
            // it changed along with the number.
            PropertyChangeDependsOn(resultList, () => AbbreviatedTextValue, () => NullableLongValue);
        }

        public string AbbreviatedTextValue
        {
            get
            {
                // Recomputed on every read; a null value is passed to the converter as it is.
                return abbreviatedValueConverter.ConvertToString(NullableLongValue);
            }
        }

        public AbbreviatedNumberTextEdit()
        {
            // Must come before InitializeComponent, since bindings created there may read
            // AbbreviatedTextValue.
            abbreviatedValueConverter = new ShortNumberTypeConverter(ResourceStrings.GetMessage(-467413745));
            InitializeComponent();
        }
    }
}
