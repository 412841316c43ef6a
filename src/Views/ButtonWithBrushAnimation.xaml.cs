/*
 * Shows a Money amount and flashes it when the amount changes. The change callback on Money
 * compares the old and new values: a rise runs the up storyboard and a fall the down storyboard.
 * Each storyboard is looked up in the textBlock's resources on first use and then cached in a
 * field. No animation runs on the first assignment, on a change to or from null, or when the value
 * is unchanged.
 */
using PortfolioManager.BusinessModel;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Views
{
    public sealed partial class MoneyDisplay : ObservableViewBase
    {
        /// <summary>
        /// Defaults to left, and with no change callback, setting it runs no code in this class.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467482738), typeof(TextAlignment), typeof(MoneyDisplay), new PropertyMetadata(TextAlignment. Left));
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
        public static readonly DependencyProperty MoneyProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467482828), typeof(Money), typeof(MoneyDisplay), new PropertyMetadata(MoneyChanged));
        public Money Money
        {
            get
            {
                return (Money)GetValue(MoneyProperty);
            }
            set
            {
                SetValue(MoneyProperty, value);
            }
        }
        public static readonly DependencyProperty TooltipProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467483456), typeof(string), typeof(MoneyDisplay));

        /// <summary>
        /// Null until first use. If the resource is not a Storyboard, the as cast leaves it null
        /// and the next call looks it up again.
        /// </summary>
        private Storyboard _colorUpStoryboard;
        private Storyboard _colorDownStoryboard;
        public MoneyDisplay()
        {
            InitializeComponent();
        }

        public string Tooltip
        {
            get
            {
                return (string)GetValue(TooltipProperty);
            }
            set
            {
                SetValue(TooltipProperty, value);
            }
        }

        private Storyboard GetColorUpStoryBoard()
        {
            if (_colorUpStoryboard == null)
            {
                MoneyDisplay moneyind = this;
                Storyboard storyboard = this.textBlock.FindResource(ResourceStrings.Lookup(-467482719)) as Storyboard;
                moneyind._colorUpStoryboard = storyboard;
            }

            return _colorUpStoryboard;
        }

        private Storyboard GetColorDownStoryBoard()
        {
            if (_colorDownStoryboard == null)
            {
                MoneyDisplay moneyInd = this;
                Storyboard storyboard = this.textBlock.FindResource(ResourceStrings.Lookup(-467482816)) as Storyboard;
                moneyInd._colorDownStoryboard = storyboard;
            }

            return _colorDownStoryboard;
        }

        private static void MoneyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            // Skips the first assignment and any change to or from null, as there is nothing to
            // compare.
            if (e.OldValue != null && e.NewValue != null)
            {
                MoneyDisplay moneyInd = (MoneyDisplay)source;
                // Comparer.Default relies on IComparable: old 100 and new 120 give a negative
                // result and the up storyboard, 120 to 100 give a positive one and the down
                // storyboard, and 0 starts nothing.
                int num = Comparer.Default.Compare(e.OldValue, e.NewValue);
                if (num < 0)
                {
                    moneyInd.BeginStoryboard(moneyInd.GetColorUpStoryBoard());
                    return;
                }

                if (num > 0)
                {
                    moneyInd.BeginStoryboard(moneyInd.GetColorDownStoryBoard());
                }
            }
        }
    }
}
