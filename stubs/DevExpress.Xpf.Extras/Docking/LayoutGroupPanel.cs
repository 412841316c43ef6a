// Part of the stand-in for DevExpress.Xpf.Docking: the panel a LayoutGroup arranges its items
// on. Each item gets its ItemWidth (or ItemHeight) along the orientation: an absolute size as
// given, the rest of the space shared out by star weight.
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking
{
    public class LayoutGroupPanel : Panel
    {
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(LayoutGroupPanel),
                new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        GridLength LengthOf(UIElement child)
        {
            var property = Orientation == Orientation.Horizontal ? BaseLayoutItem.ItemWidthProperty : BaseLayoutItem.ItemHeightProperty;
            var length = (GridLength)child.GetValue(property);
            return length.IsAuto ? new GridLength(1, GridUnitType.Star) : length;
        }

        /// <summary>Sizes of the children along the orientation, for the given total.</summary>
        double[] Split(double total)
        {
            var sizes = new double[InternalChildren.Count];
            double fixedSum = 0;
            double starSum = 0;
            for (int i = 0; i < sizes.Length; i++)
            {
                var length = LengthOf(InternalChildren[i]);
                if (length.IsAbsolute)
                {
                    fixedSum += length.Value;
                }
                else
                {
                    starSum += length.Value;
                }
            }
            double rest = double.IsInfinity(total) ? 0 : Math.Max(0, total - fixedSum);
            for (int i = 0; i < sizes.Length; i++)
            {
                var length = LengthOf(InternalChildren[i]);
                if (length.IsAbsolute)
                {
                    sizes[i] = length.Value;
                }
                else
                {
                    sizes[i] = double.IsInfinity(total) ? double.PositiveInfinity : (starSum > 0 ? rest * length.Value / starSum : 0);
                }
            }
            return sizes;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            bool horizontal = Orientation == Orientation.Horizontal;
            var sizes = Split(horizontal ? availableSize.Width : availableSize.Height);
            double along = 0;
            double across = 0;
            for (int i = 0; i < sizes.Length; i++)
            {
                var child = InternalChildren[i];
                child.Measure(horizontal ? new Size(sizes[i], availableSize.Height) : new Size(availableSize.Width, sizes[i]));
                var desired = child.DesiredSize;
                along += horizontal ? desired.Width : desired.Height;
                across = Math.Max(across, horizontal ? desired.Height : desired.Width);
            }
            return horizontal ? new Size(along, across) : new Size(across, along);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            bool horizontal = Orientation == Orientation.Horizontal;
            var sizes = Split(horizontal ? finalSize.Width : finalSize.Height);
            double offset = 0;
            for (int i = 0; i < sizes.Length; i++)
            {
                var rect = horizontal
                    ? new Rect(offset, 0, sizes[i], finalSize.Height)
                    : new Rect(0, offset, finalSize.Width, sizes[i]);
                InternalChildren[i].Arrange(rect);
                offset += sizes[i];
            }
            return finalSize;
        }
    }
}
