/*
 * Where imported CSV data comes from: a file, a script's output, the clipboard or a plugin. Each
 * has a Display name and a description for selection.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.UI.Window.ImportTransaction.Common
{
    public enum CsvSourceType
    {
        [Display(Name = "CSV File", Description = "Import data from a CSV file")]
        CsvFile,
        [Display(Name = "CSV Script", Description = "Import data from a script that produces CSV data")]
        CsvScript,
        [Display(Name = "CSV Clipboard", Description = "Import data from a CSV that is in the clipboard")]
        CsvClipboard,
        [Display(Name = "CSV Plugin", Description = "Import data from a CSV plugin")]
        CsvPlugin
    }
}
