/*
 * Defines the two date orderings a parse can use, month-first or day-first, each with a display
 * label.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.Util.DateTimeParse {

    public enum DateTimeFormat {

        /// <summary>
        /// Name is the short label and Description the longer text; the enum itself holds no format
        /// pattern.
        /// </summary>
        [Display(Name = "US (m/d/y)", Description = "US Date & Time Format (m/d/y)")]
        USA_DATE,

        [Display(Name = "UK (d/m/y)", Description = "UK Date & Time Format (d/m/y)")]
        UK_DATE
    }
}
