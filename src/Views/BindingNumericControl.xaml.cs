/*
 * Declares a WPF user control whose XAML, loaded by the constructor, can bind to three dependency
 * properties: a text alignment, a value of any type and a background brush.
 */
using System.Windows;
using System.Windows.Controls;

namespace Views {
    public sealed partial class AlignedTextControl : ObservableViewBase {
        public AlignedTextControl() {
            InitializeComponent();
        }

        /// <summary>
        /// With no value set, the alignment reads as Left.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(AlignedTextControl), new PropertyMetadata(TextAlignment.Left));
        /// <summary>
        /// Typed as object, so any value is stored here with no conversion or check, and it reads
        /// null until set.
        /// </summary>
        public static readonly DependencyProperty DecimalValueProperty =
            DependencyProperty.Register("DecimalValue", typeof(object), typeof(AlignedTextControl));

        /// <summary>
        /// No default is given, so the brush reads null until set.
        /// </summary>
        public static readonly DependencyProperty BackgroundBrushProperty =
            DependencyProperty.Register("BackgroundBrush", typeof(System.Windows.Media.Brush), typeof(AlignedTextControl));

        /// <summary>
        /// Declared with new, so it hides any inherited TextAlignment, and code that holds the
        /// control as its base type does not reach this dependency property.
        /// </summary>
        public new TextAlignment TextAlignment {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        public object DecimalValue {
            get { return GetValue(DecimalValueProperty); }
            set { SetValue(DecimalValueProperty, value); }
        }

        public System.Windows.Media.Brush BackgroundBrush {
            get { return (System.Windows.Media.Brush)GetValue(BackgroundBrushProperty); }
            set { SetValue(BackgroundBrushProperty, value); }
        }
    }
}
