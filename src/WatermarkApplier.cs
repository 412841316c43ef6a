public sealed class WatermarkApplier
{
    /// <summary>
    /// Overwrites the watermark settings on the link's printing system, so the last call wins for
    /// every page it prints.
    /// </summary>
    public static void ApplyTextWatermark(DevExpress.Xpf.Printing.LinkBase link, string text1)
    {
        ((DevExpress.XtraPrinting.Drawing.PageWatermark)((DevExpress.XtraPrinting.PrintingSystemBase)link.PrintingSystem).Watermark).Text=text1;
        ((DevExpress.XtraPrinting.Drawing.PageWatermark)((DevExpress.XtraPrinting.PrintingSystemBase)link.PrintingSystem).Watermark).TextDirection=DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal;
        ((DevExpress.XtraPrinting.Drawing.PageWatermark)((DevExpress.XtraPrinting.PrintingSystemBase)link.PrintingSystem).Watermark).Font=new System.Drawing.Font(ResourceStrings.Lookup(-467658065), 40f);
        ((DevExpress.XtraPrinting.Drawing.PageWatermark)((DevExpress.XtraPrinting.PrintingSystemBase)link.PrintingSystem).Watermark).ForeColor=System.Drawing.Color.DodgerBlue;
        ((DevExpress.XtraPrinting.Drawing.PageWatermark)((DevExpress.XtraPrinting.PrintingSystemBase)link.PrintingSystem).Watermark).TextTransparency=150;
        ((DevExpress.XtraPrinting.Drawing.PageWatermark)((DevExpress.XtraPrinting.PrintingSystemBase)link.PrintingSystem).Watermark).ShowBehind=false;
    }
}
