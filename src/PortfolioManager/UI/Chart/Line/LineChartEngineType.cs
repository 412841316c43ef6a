/*
 * Selectable line chart engines. The Display descriptions rate DevExpress as slow and SciCharts as
 * fast and recommended.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.UI.Chart.Line
{
    public enum LineChartEngineType
    {
        //
        // Selectable
        //

        [Display(Name = "DevExpress", Description = "Slow")]
        DXCharts,
        [Display(Name = "SciCharts", Description = "Fast and recommended")]
        SciCharts
    }
}
