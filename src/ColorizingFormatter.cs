using System.Windows.Media;
using Views;

public sealed class ColorizingFormatter
{
    /// <summary>
    /// Turns on the parameter highlighting of a document
    /// </summary>
    /// <param name="document"></param>
    public static void ApplyHighlights(IColorizableDocument document)
    {
        // Function highlighting is also enabled, and parameters are painted dark green.
        document.ParametersDocumentColorizingTransformer.SetHighlightParameters(true);
        document.ParametersDocumentColorizingTransformer.SetHighlightFunctions(true);
        document.ParametersDocumentColorizingTransformer.SetParameterBrush(Brushes.DarkGreen);
    }
}
