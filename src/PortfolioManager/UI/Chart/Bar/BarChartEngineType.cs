/*
 * Selectable bar chart engines. The Display descriptions rate DevExpress as slow and SciCharts as
 * fast and recommended.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.UI.Chart.Bar
{
    public enum BarChartEngineType
    {
        //
        // Selectable
        //

        [Display(Name = "DevExpress", Description = "Slow")]
        DXCharts,
        [Display(Name = "SciCharts", Description = "Fast and recommended")]
        SciCharts,
    }
}
