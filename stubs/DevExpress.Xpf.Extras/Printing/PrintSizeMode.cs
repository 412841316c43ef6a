// Stands in for DevExpress.Xpf.Printing.PrintSizeMode: how a control is sized on the printed page.
namespace DevExpress.Xpf.Printing
{
    public enum PrintSizeMode
    {
        None,
        Stretch,
        Zoom,
        ProportionalZoom
    }
}
