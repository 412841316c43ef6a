/*
 * Combines up to five styles into one. Each slot change triggers MergeStyles, which merges the
 * non-null slots in order Style1 to Style5 into a new Style and publishes it through MergedStyle,
 * the property AttachCompoundStyle binds elements to.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace PortfolioManager.UI.AttachedProperty
{
    public class CompoundStyle : Freezable
    {
        // Style Dependency property definition
        public static readonly DependencyProperty Style1Property =
            DependencyProperty.Register("Style1", typeof(Style), typeof(CompoundStyle),
                                        new PropertyMetadata(OnStyleChanged));
        public static readonly DependencyProperty Style2Property =
            DependencyProperty.Register("Style2", typeof(Style), typeof(CompoundStyle),
                                        new PropertyMetadata(OnStyleChanged));
        public static readonly DependencyProperty Style3Property =
            DependencyProperty.Register("Style3", typeof(Style), typeof(CompoundStyle),
                                        new PropertyMetadata(OnStyleChanged));
        public static readonly DependencyProperty Style4Property =
            DependencyProperty.Register("Style4", typeof(Style), typeof(CompoundStyle),
                                        new PropertyMetadata(OnStyleChanged));
        public static readonly DependencyProperty Style5Property =
            DependencyProperty.Register("Style5", typeof(Style), typeof(CompoundStyle),
                                        new PropertyMetadata(OnStyleChanged));
        /// <summary>
        /// No change callback here, so setting MergedStyle does not start another merge.
        /// </summary>
        public static readonly DependencyProperty MergedStyleProperty =
            DependencyProperty.Register("MergedStyle", typeof(Style), typeof(CompoundStyle));

        /// <summary>
        /// Freezable needs this factory to create copies of the instance.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new CompoundStyle();
        }

        public Style Style1
        {
            get { return (Style)GetValue(Style1Property); }
            set { SetValue(Style1Property, value); }
        }
        public Style Style2
        {
            get { return (Style)GetValue(Style2Property); }
            set { SetValue(Style2Property, value); }
        }
        public Style Style3
        {
            get { return (Style)GetValue(Style3Property); }
            set { SetValue(Style3Property, value); }
        }
        public Style Style4
        {
            get { return (Style)GetValue(Style4Property); }
            set { SetValue(Style4Property, value); }
        }
        public Style Style5
        {
            get { return (Style)GetValue(Style5Property); }
            set { SetValue(Style5Property, value); }
        }

        public Style MergedStyle
        {
            get { return (Style)GetValue(MergedStyleProperty); }
            set { SetValue(MergedStyleProperty, value); }
        }

        /// <summary>
        /// All five slot properties register this callback, so any slot change rebuilds the result.
        /// </summary>
        private static void OnStyleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs eventArgs)
        {
            ((CompoundStyle)sender).MergeStyles();
        }

        private void MergeStyles()
        {
            // created the merged style;
            var styles = new ResultList<Style>(5);

            styles.Add(Style1);
            styles.Add(Style2);
            styles.Add(Style3);
            styles.Add(Style4);
            styles.Add(Style5);

            // Where is lazy, so Any, First and the loop each filter the five slots again.
            IEnumerable<Style> validStyles = styles.Where(p => p != null);

            if (validStyles.Any())
            {
                // The target type comes from the first non-null slot. For example, with Style1
                // empty, Style2 targeting Button and Style4 set, the merged style targets Button
                // and merges Style2 and then Style4.
                Style mergedStyle = new Style(validStyles.First().TargetType);

                foreach (var style in validStyles)
                {
                    StyleMerger.DoMerge(mergedStyle, style);
                }

                // When every slot is null, this step is skipped and MergedStyle keeps its previous
                // value.
                MergedStyle = mergedStyle;
            }
        }
    }
}
