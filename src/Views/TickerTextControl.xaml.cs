/*
 * Provides a XAML-backed control with two dependency properties, a text alignment and a ticker
 * object, for its markup and callers to bind. Both are stored through GetValue and SetValue, so
 * they take part in binding and styling.
 */
using System.Windows;
using PortfolioManager.DatabaseModel;

namespace Views {
    /// <summary>
    /// Interaction logic for TickerTextControl.xaml
    /// </summary>
    public sealed partial class TickerTextControl : ObservableViewBase {

        #region TextAlignment

        /// <summary>
        /// When nothing sets this property, the text is left-aligned.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register("TextAlignment",
            typeof(TextAlignment), typeof(TickerTextControl), new PropertyMetadata(TextAlignment.Left));

        public TextAlignment TextAlignment {
            get => (TextAlignment)GetValue(TextAlignmentProperty);
            set => SetValue(TextAlignmentProperty, value);
        }

        #endregion TextAlignment

        #region TickerBaseObject

        /// <summary>
        /// This property is registered without metadata, so its default is null until a ticker is
        /// assigned or bound.
        /// </summary>
        public static readonly DependencyProperty TickerBaseObjectProperty = DependencyProperty.Register("TickerBaseObject",
            typeof(TickerBaseObject), typeof(TickerTextControl));

        public TickerBaseObject TickerBaseObject {
            // Bindings write to the dependency property directly and bypass this setter, so the
            // wrapper must only forward the value.
            get => (TickerBaseObject)GetValue(TickerBaseObjectProperty);
            set => SetValue(TickerBaseObjectProperty, value);
        }

        #endregion TickerBaseObject

        public TickerTextControl() {
            InitializeComponent();
        }
    }
}
