/*
 * Code-behind for a control that shows a nullable quote value in abbreviated form and exposes a
 * printing flag and a text style for the host to set. The number lives in the NullableDoubleValue
 * dependency property; AbbreviatedTextValue has no storage and is formatted from it on every read
 * by a ScaledValueConverter built in the constructor. The dependency tree links the two, so a
 * change to the number also counts as a change to the abbreviated text.
 */
using System.Windows;
using GalaSoft.MvvmLight.Command;
using PortfolioManager.BusinessModel;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;

namespace Views
{
    public sealed partial class RawQuoteEditControl :
        ObservableViewBase
    {
        private ScaledValueConverter scaledValueConverter;

        public RawQuoteEditControl()
        {
            // Assigned before InitializeComponent so the converter already exists if the XAML
            // reads AbbreviatedTextValue while loading.
            scaledValueConverter = new ScaledValueConverter(ResourceStrings.Lookup(-467413745));
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to false until the host sets it.
        /// </summary>
        public static readonly DependencyProperty IsPrintingModeProperty
            = DependencyProperty.Register("IsPrintingMode",
                                          typeof(bool),
                                          typeof(RawQuoteEditControl),
                                          new PropertyMetadata(false));

        public static readonly DependencyProperty TextEditStyleProperty
            = DependencyProperty.Register("TextEditStyle",
                                          typeof(Style),
                                          typeof(RawQuoteEditControl));

        public static readonly DependencyProperty NullableDoubleValueProperty
            = DependencyProperty.Register("NullableDoubleValue",
                                          typeof(double?),
                                          typeof(RawQuoteEditControl),
                                          new PropertyMetadata(OnTradeChanged));

        public override void InitializePropertyDependencyTree(
            PropertyDependencyTree<string, string> propertyChangeDependencyTree)
        {
            base.InitializePropertyDependencyTree(propertyChangeDependencyTree);

            this.PropertyChangeDependsOn(propertyChangeDependencyTree,
                () => AbbreviatedTextValue,
                () => NullableDoubleValue);
        }

        public bool IsPrintingMode
        {
            get { return (bool)GetValue(IsPrintingModeProperty); }
            set { SetValue(IsPrintingModeProperty, value); }
        }

        public Style TextEditStyle
        {
            get { return (Style)GetValue(TextEditStyleProperty); }
            set { SetValue(TextEditStyleProperty, value); }
        }

        public double? NullableDoubleValue
        {
            get { return (double?)GetValue(NullableDoubleValueProperty); }
            set { SetValue(NullableDoubleValueProperty, value); }
        }

        public string AbbreviatedTextValue
        {
            get
            {
                // Null is passed through to the converter as is; the text is recomputed on each
                // get, not cached.
                return scaledValueConverter.ConvertToString(NullableDoubleValue);
            }
        }
    }
}
