/*
 * Holds one bindable panel setting, the ticker quotes type, and turns it into a TickerQuotesSource
 * by passing the whole model to that type's constructor.
 */
using DevExpress.Xpf.Printing;
using PortfolioManager.BusinessModel.Report;
using PortfolioManager.Core;
using PortfolioManager.Util.Binding;
using System.Diagnostics.CodeAnalysis;

namespace PortfolioManager.UI.ViewPanel.Chart.Line
{
    [ExcludeFromCodeCoverage]
    public class LineChartViewPanelModel : SimpleBindableObject
    {
        #region Property - Update

        #region Property - TickerType

        /// <summary>
        /// No constructor sets this field, so it holds the enum's default value until
        /// TickerQuotesType is first assigned.
        /// </summary>
        private TickerQuotesType _tickerQuotesType;

        public TickerQuotesSource MakeWorkingCopy()
        {
            return new TickerQuotesSource(this);
        }

        public TickerQuotesType TickerQuotesType
        {
            get => _tickerQuotesType;
            set => SetProperty(ref _tickerQuotesType, value, () => TickerQuotesType);
        }

        #endregion Property - TickerType

        #endregion Property - Update
    }
}
