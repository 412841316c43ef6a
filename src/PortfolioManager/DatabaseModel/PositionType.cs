/*
 * Selectable position direction, long or short, each with a matching Display name and description.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.DatabaseModel
{
    public enum PositionType
    {
        //
        // Selectable
        //

        [Display(Name = "Long", Description = "Long")]
        Long,
        [Display(Name = "Short", Description = "Short")]
        Short
    }
}
