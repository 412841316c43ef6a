/*
 * User control that exposes a text alignment and a MarketObject as dependency properties, so its
 * XAML and its callers can bind to them.
 */
using System.Windows;
using PortfolioManager.DatabaseModel;

namespace Views
{
    public sealed partial class MarketObjectTextControl : ObservableViewBase
    {
        /// <summary>
        /// Left is the default until a value is set or bound.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register(ResourceStrings.Lookup(-467482738), typeof(TextAlignment), typeof(MarketObjectTextControl), new PropertyMetadata(TextAlignment.Left));

        /// <summary>
        /// No metadata is given, so the default value is null.
        /// </summary>
        public static readonly DependencyProperty MarketObjectProperty =
            DependencyProperty.Register(ResourceStrings.Lookup(-467433307), typeof(MarketObject), typeof(MarketObjectTextControl));

        public MarketObjectTextControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These wrappers use GetValue and SetValue, so code, bindings and styles all read and
        /// write the same stored value.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        public MarketObject MarketObject
        {
            get { return (MarketObject)GetValue(MarketObjectProperty); }
            set { SetValue(MarketObjectProperty, value); }
        }
    }
}
