// Stands in for DevExpress.XtraPrinting (PrintingSystemBase) and DevExpress.XtraPrinting.Drawing
// (PageWatermark, DirectionMode): the printing settings a link carries, of which the program sets
// the text watermark. The stand-in keeps the settings; nothing is printed.
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    public class PrintingSystemBase
    {
        /// <summary>The watermark printed on every page.</summary>
        public DevExpress.XtraPrinting.Drawing.PageWatermark Watermark { get; } = new DevExpress.XtraPrinting.Drawing.PageWatermark();
    }
}

namespace DevExpress.XtraPrinting.Drawing
{
    public enum DirectionMode
    {
        Horizontal,
        ForwardDiagonal,
        BackwardDiagonal,
        Vertical
    }

    public class PageWatermark
    {
        public string Text { get; set; } = string.Empty;

        public DirectionMode TextDirection { get; set; } = DirectionMode.ForwardDiagonal;

        public Font Font { get; set; }

        public Color ForeColor { get; set; } = Color.Red;

        /// <summary>0 (opaque) to 255 (transparent).</summary>
        public int TextTransparency { get; set; } = 50;

        /// <summary>Whether the watermark is printed behind the page content.</summary>
        public bool ShowBehind { get; set; } = true;
    }
}
