// Stands in for SciChart.Charting.Visuals.RenderableSeries (IRenderableSeries, BaseRenderableSeries,
// FastLineRenderableSeries, StackedColumnRenderableSeries): the series a surface shows, each
// holding its data series, stroke colour and anti-aliasing flag. Nothing is drawn.
using System.Windows;
using System.Windows.Media;
using SciChart.Charting.Model.DataSeries;

namespace SciChart.Charting.Visuals.RenderableSeries
{
    public interface IRenderableSeries
    {
        IDataSeries DataSeries { get; set; }

        Color Stroke { get; set; }

        bool AntiAliasing { get; set; }
    }

    public abstract class BaseRenderableSeries : FrameworkElement, IRenderableSeries
    {
        public static readonly DependencyProperty DataSeriesProperty =
            DependencyProperty.Register(nameof(DataSeries), typeof(IDataSeries), typeof(BaseRenderableSeries));

        public static readonly DependencyProperty StrokeProperty =
            DependencyProperty.Register(nameof(Stroke), typeof(Color), typeof(BaseRenderableSeries), new PropertyMetadata(Colors.White));

        public static readonly DependencyProperty AntiAliasingProperty =
            DependencyProperty.Register(nameof(AntiAliasing), typeof(bool), typeof(BaseRenderableSeries), new PropertyMetadata(true));

        public IDataSeries DataSeries
        {
            get { return (IDataSeries)GetValue(DataSeriesProperty); }
            set { SetValue(DataSeriesProperty, value); }
        }

        public Color Stroke
        {
            get { return (Color)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        public bool AntiAliasing
        {
            get { return (bool)GetValue(AntiAliasingProperty); }
            set { SetValue(AntiAliasingProperty, value); }
        }
    }

    /// <summary>A line through the points.</summary>
    public class FastLineRenderableSeries : BaseRenderableSeries
    {
    }

    /// <summary>Columns stacked on the columns of the other stacked series.</summary>
    public class StackedColumnRenderableSeries : BaseRenderableSeries
    {
    }
}
