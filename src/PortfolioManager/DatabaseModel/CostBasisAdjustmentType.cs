/*
 * Ways to adjust a cost basis: no change, an amount per unit, or a percentage. Each has Display
 * text explaining the change it makes.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.DatabaseModel
{
    public enum CostBasisAdjustmentType
    {
        [Display(Name = "None", Description = "No change will be made")]
        None,
        [Display(Name = "Amount Per Unit", Description = "Amount per share that the cost basis should be changed")]
        AmountPerUnit,
        [Display(Name = "Percentage", Description = "Percentage amount that the cost basis should be changed by")]
        Percentage
    }
}
