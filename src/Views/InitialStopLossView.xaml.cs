/*
 * Code-behind for a small view that shows an initial stop loss or target value together with its
 * type, each held in a dependency property for the XAML to bind to. IsPrintingMode and
 * TextEditStyle let the host pass in a printing flag and a text style. The same file holds a
 * one-way converter that turns any bound value into whether it is present.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using PortfolioManager.DatabaseModel;

namespace Views
{
    public sealed partial class InitialStopLossView :
        ObservableViewBase
    {
        public InitialStopLossView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to false, so the view is outside printing mode unless the host sets it.
        /// </summary>
        public static readonly DependencyProperty IsPrintingModeProperty
            = DependencyProperty.Register("IsPrintingMode",
                                          typeof(bool),
                                          typeof(InitialStopLossView),
                                          new PropertyMetadata(false));

        public static readonly DependencyProperty TextEditStyleProperty
            = DependencyProperty.Register("TextEditStyle",
                                          typeof(Style),
                                          typeof(InitialStopLossView));

        public static readonly DependencyProperty InitialStopLossOrTargetTypeProperty
            = DependencyProperty.Register("InitialStopLossOrTargetType",
                                          typeof(InitialStopLossOrTargetType),
                                          typeof(InitialStopLossView));

        /// <summary>
        /// Registered without metadata, so WPF supplies the decimal default value until a value is
        /// bound.
        /// </summary>
        public static readonly DependencyProperty InitialStopLossOrTargetProperty
            = DependencyProperty.Register("InitialStopLossOrTarget",
                                          typeof(decimal),
                                          typeof(InitialStopLossView));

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

        public InitialStopLossOrTargetType InitialStopLossOrTargetType
        {
            get { return (InitialStopLossOrTargetType)GetValue(InitialStopLossOrTargetTypeProperty); }
            set { SetValue(InitialStopLossOrTargetTypeProperty, value); }
        }

        public decimal InitialStopLossOrTarget
        {
            get { return (decimal)GetValue(InitialStopLossOrTargetProperty); }
            set { SetValue(InitialStopLossOrTargetProperty, value); }
        }
    }


    /// <summary>
    /// Null maps to false and every other value to true; targetType, parameter and culture are
    /// ignored.
    /// </summary>
    public sealed class NotNullToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }
        /// <summary>
        /// One-way only: any attempt to write a value back through this converter throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new Exception(ResourceStrings.Lookup(-467570185));
        }
    }
}
