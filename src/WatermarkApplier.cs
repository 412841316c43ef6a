/// <summary>
/// Sets a diagonal, blue text watermark on the link's printing system, drawn over the page content.
/// </summary>
public sealed class WatermarkApplier
{
    public static void ApplyTextWatermark(DevExpress.Xpf.Printing.LinkBase link, string text1)
    {
        link.PrintingSystem.Watermark.Text=text1;
        link.PrintingSystem.Watermark.TextDirection=DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal;
        // The font family comes from a resource string, at size 40.
        link.PrintingSystem.Watermark.Font=new System.Drawing.Font(ResourceStrings.Lookup(-467658065), 40f);
        link.PrintingSystem.Watermark.ForeColor=System.Drawing.Color.DodgerBlue;
        // A transparency of 150 out of 255 leaves the text partly see-through.
        link.PrintingSystem.Watermark.TextTransparency=150;
        link.PrintingSystem.Watermark.ShowBehind=false;
    }
}
