/*
 * Shows a percentage value and animates it when the value changes. PercentValue's change callback
 * compares the old and new values, then starts an up storyboard when the value rises or a down
 * storyboard when it falls. Each storyboard is looked up in ValueText's resources the first time
 * it is needed and cached in a field after that. TextAlignment is a plain dependency property that
 * defaults to Left.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Views
{
    public sealed partial class PercentageTextBlock : ObservableViewBase
    {
        private Storyboard mStoryboard_Increase;

        private Storyboard mStoryboard_Decrease;

        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(PercentageTextBlock), new PropertyMetadata(TextAlignment.Left));

        public static readonly DependencyProperty PercentValueProperty = DependencyProperty.Register("PercentValue", typeof(object), typeof(PercentageTextBlock), new PropertyMetadata(TextChangedCallback));

        private Storyboard Storyboard_Increase
        {
            get
            {
                if (mStoryboard_Increase == null)
                {
                    // FindResource throws if the key cannot be found. The as cast gives null when
                    // the resource is not a Storyboard, and a null result is looked up again on
                    // the next access.
                    mStoryboard_Increase = ValueText.FindResource("PercentageValueUpStoryboard") as Storyboard;
                }

                return mStoryboard_Increase;
            }
        }

        private Storyboard Storyboard_Decrease
        {
            get
            {
                if (mStoryboard_Decrease == null)
                {
                    mStoryboard_Decrease = ValueText.FindResource("PercentageValueDownStoryboard") as Storyboard;
                }

                return mStoryboard_Decrease;
            }
        }

        public TextAlignment TextAlignment
        {
            get
            {
                return (TextAlignment)GetValue(TextAlignmentProperty);
            }
            set
            {
                SetValue(TextAlignmentProperty, value);
            }
        }

        public object PercentValue
        {
            get
            {
                return GetValue(PercentValueProperty);
            }
            set
            {
                SetValue(PercentValueProperty, value);
            }
        }

        public PercentageTextBlock()
        {
            InitializeComponent();
        }

        private static void TextChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // The first value set, or a value cleared to null, has nothing to compare against, so
            // no animation runs.
            if (args.OldValue == null || args.NewValue == null)
            {
                return;
            }

            PercentageTextBlock percentageTextBlock = (PercentageTextBlock)obj;
            // Comparer.Default uses the old value's IComparable. For example, old 0.5 and new 0.7
            // give a negative result and start the increase storyboard, while equal values give
            // zero and no animation. Values of different types, such as a double and an int, can
            // make Compare throw.
            int num = System.Collections.Comparer.Default.Compare(args.OldValue, args.NewValue);
            if (num < 0)
            {
                percentageTextBlock.BeginStoryboard(percentageTextBlock.Storyboard_Increase);
            }
            else if (num > 0)
            {
                percentageTextBlock.BeginStoryboard(percentageTextBlock.Storyboard_Decrease);
            }
        }
    }
}
