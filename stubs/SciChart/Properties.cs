// Stands in for the XAML namespace mapping of the SciChart WPF chart library: maps the xmlns the
// program's views declare onto the stand-in namespaces of this assembly.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.Visuals")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.Visuals.Axes")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.Visuals.RenderableSeries")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.ChartModifiers")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.Model.DataSeries")]
[assembly: XmlnsPrefix("http://schemas.abtsoftware.co.uk/scichart", "s")]
