/*
 * How an import column's values are handled: left as they are, processed, or processed into a new
 * column.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.DatabaseModel.ImportTransaction
{
    public enum PreprocessingType
    {
        [Display(Name = "None", Description = "None")]
        None,
        [Display(Name = "Preprocess", Description = "Process the values")]
        Preprocess,
        [Display(Name = "Generate New Column", Description = "Process the values in the column and put them in a new column")]
        GenerateNewColumn
    }
}
