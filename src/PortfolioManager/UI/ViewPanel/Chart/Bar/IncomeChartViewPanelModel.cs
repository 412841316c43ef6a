/*
 * A bindable settings model for the income chart: periodicity, base currency and a date range,
 * with MakeWorkingCopy passing the model itself to an IncomeChartSnapshot.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;


namespace PortfolioManager.UI.ViewPanel.Chart.Bar
{
    public class IncomeChartViewPanelModel : SimpleBindableObject
    {
        private PeriodicityType periodicityType;
        private CurrencyObject baseCurrencyObject;
        private readonly ObservableDateTimeRange dateTimeRange;

        public IncomeChartViewPanelModel()
        {
            // The range starts at the user's default view start and ends at the time of
            // construction; the end is not advanced afterwards.
            dateTimeRange = new ObservableDateTimeRange(AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime, System.DateTime.Now);
        }

        public IncomeChartSnapshot MakeWorkingCopy()
        {
            return new IncomeChartSnapshot(this);
        }

        public PeriodicityType PeriodicityType { get => periodicityType; set => SetProperty(ref periodicityType, value, () => PeriodicityType); }

        public CurrencyObject BaseCurrencyObject { get => baseCurrencyObject; set => SetProperty(ref baseCurrencyObject, value, () => BaseCurrencyObject); }

        /// <summary>
        /// The range object itself cannot be replaced, so bindings to it stay attached while its
        /// start and end change.
        /// </summary>
        public ObservableDateTimeRange DateTimeRange => dateTimeRange;
    }
}
