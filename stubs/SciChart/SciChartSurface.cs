// Stands in for SciChart.Charting.Visuals (SciChartSurfaceBase, SciChartSurface, SciStockChart):
// a chart surface that holds its axes, modifiers and renderable series and draws nothing. Updates
// can be suspended (nested); the last resume asks for a redraw.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Core.Framework;

namespace SciChart.Charting.Visuals
{
    public abstract class SciChartSurfaceBase : Control, ISuspendable
    {
        int _suspendCount;

        public bool IsSuspended => _suspendCount > 0;

        /// <summary>Holds back redraws until the returned suspender is disposed; calls may nest.</summary>
        public IUpdateSuspender SuspendUpdates()
        {
            _suspendCount++;
            UpdateSuspender suspender = null;
            suspender = new UpdateSuspender(this, () => ResumeUpdates(suspender));
            return suspender;
        }

        public void ResumeUpdates(IUpdateSuspender suspender)
        {
            if (_suspendCount > 0 && --_suspendCount == 0)
            {
                InvalidateElement();
            }
        }

        /// <summary>Asks for a redraw unless updates are suspended.</summary>
        public void InvalidateElement()
        {
            if (!IsSuspended)
            {
                InvalidateVisual();
            }
        }
    }

    public class SciChartSurface : SciChartSurfaceBase
    {
        public static readonly DependencyProperty XAxisProperty =
            DependencyProperty.Register(nameof(XAxis), typeof(AxisBase), typeof(SciChartSurface),
                new PropertyMetadata(null, OnLogicalChildChanged));

        public static readonly DependencyProperty YAxisProperty =
            DependencyProperty.Register(nameof(YAxis), typeof(AxisBase), typeof(SciChartSurface),
                new PropertyMetadata(null, OnLogicalChildChanged));

        public static readonly DependencyProperty ChartModifierProperty =
            DependencyProperty.Register(nameof(ChartModifier), typeof(ChartModifierBase), typeof(SciChartSurface),
                new PropertyMetadata(null, OnLogicalChildChanged));

        public SciChartSurface()
        {
            RenderableSeries = new ObservableCollection<IRenderableSeries>();
            RenderableSeries.CollectionChanged += OnRenderableSeriesChanged;
        }

        public AxisBase XAxis
        {
            get { return (AxisBase)GetValue(XAxisProperty); }
            set { SetValue(XAxisProperty, value); }
        }

        public AxisBase YAxis
        {
            get { return (AxisBase)GetValue(YAxisProperty); }
            set { SetValue(YAxisProperty, value); }
        }

        /// <summary>The modifier (often a ModifierGroup) that handles the user's mouse input.</summary>
        public ChartModifierBase ChartModifier
        {
            get { return (ChartModifierBase)GetValue(ChartModifierProperty); }
            set { SetValue(ChartModifierProperty, value); }
        }

        /// <summary>The series drawn on the surface.</summary>
        public ObservableCollection<IRenderableSeries> RenderableSeries { get; }

        /// <summary>Fits both axes to the data; the stand-in draws nothing, so this only asks for
        /// a redraw.</summary>
        public void ZoomExtents()
        {
            InvalidateElement();
        }

        /// <summary>As ZoomExtents; the stand-in does not animate, so the duration is not used.</summary>
        public void AnimateZoomExtents(TimeSpan duration)
        {
            ZoomExtents();
        }

        void OnRenderableSeriesChanged(object sender, NotifyCollectionChangedEventArgs e)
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
            InvalidateElement();
        }

        /// <summary>Axes and modifiers join the logical tree, so their bindings find the names of
        /// the view around the surface.</summary>
        static void OnLogicalChildChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var surface = (SciChartSurface)d;
            if (e.OldValue != null)
            {
                surface.RemoveLogicalChild(e.OldValue);
            }
            if (e.NewValue != null)
            {
                surface.AddLogicalChild(e.NewValue);
            }
        }
    }

    /// <summary>A surface laid out for stock charts.</summary>
    public class SciStockChart : SciChartSurface
    {
    }
}
