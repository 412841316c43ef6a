// Stands in for SciChart.Charting.ChartModifiers: the mouse modifiers a chart surface carries
// (zoom, rollover, legend, and a group of them). They hold their settings and do nothing.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Markup;
using SciChart.Charting.Visuals;

namespace SciChart.Charting.ChartModifiers
{
    public abstract class ChartModifierBase : FrameworkElement
    {
        /// <summary>The surface this modifier (or its group) is attached to, found through the
        /// logical tree; null while it is attached to none.</summary>
        public SciChartSurface ParentSurface
        {
            get
            {
                DependencyObject parent = Parent;
                while (parent != null && !(parent is SciChartSurface))
                {
                    parent = LogicalTreeHelper.GetParent(parent);
                }
                return (SciChartSurface)parent;
            }
        }
    }

    /// <summary>Several modifiers attached to one surface together.</summary>
    [ContentProperty(nameof(ChildModifiers))]
    public class ModifierGroup : ChartModifierBase
    {
        public ModifierGroup()
        {
            ChildModifiers = new ObservableCollection<ChartModifierBase>();
            ChildModifiers.CollectionChanged += OnChildModifiersChanged;
        }

        public ObservableCollection<ChartModifierBase> ChildModifiers { get; }

        /// <summary>Children join the logical tree, so their bindings and names resolve.</summary>
        void OnChildModifiersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    RemoveLogicalChild(item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    AddLogicalChild(item);
                }
            }
        }
    }

    /// <summary>Zooms with the mouse wheel.</summary>
    public class MouseWheelZoomModifier : ChartModifierBase
    {
    }

    /// <summary>Zooms to a rectangle dragged with the mouse.</summary>
    public class RubberBandXyZoomModifier : ChartModifierBase
    {
    }

    /// <summary>Shows the values under the mouse.</summary>
    public class RolloverModifier : ChartModifierBase
    {
    }

    /// <summary>Shows a legend of the series when ShowLegend is true.</summary>
    public class LegendModifier : ChartModifierBase
    {
        public static readonly DependencyProperty ShowLegendProperty =
            DependencyProperty.Register(nameof(ShowLegend), typeof(bool), typeof(LegendModifier), new PropertyMetadata(false));

        public bool ShowLegend
        {
            get { return (bool)GetValue(ShowLegendProperty); }
            set { SetValue(ShowLegendProperty, value); }
        }
    }
}
