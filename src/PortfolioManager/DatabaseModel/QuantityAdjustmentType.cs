/*
 * Quantity adjustment options, no change or a percentage change, each with Display text describing
 * it.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.DatabaseModel
{
    public enum QuantityAdjustmentType
    {
        [Display(Name = "None", Description = "No change will be made")]
        None,
        [Display(Name = "Percentage", Description = "Percentage amount that the quantity should be changed by")]
        Percentage
    }
}
