using System;
using PortfolioManager.Core;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.UI.ViewPanel.Grid.Basic.TrustDistribution
{
    /// <summary>
    /// Represents the model of a basic trust distributions grid view panel.
    /// </summary>
    public class TrustDistributionsGridViewPanelModel : SimpleBindableObject
    {
        /// <summary>
        /// The date/time range of the trust distributions.
        /// </summary>
        private readonly ObservableDateTimeRange dateTimeRange;
        /// <summary>
        /// Whether or not to worry about the date/time range in showing trust distributions.
        /// </summary>
        private bool showAll;

        /// <summary>
        /// Initializes this trust distributions grid view panel model.
        /// </summary>
        public TrustDistributionsGridViewPanelModel()
        {
            // ShowAll starts true, so the date/time range is ignored until the user turns it off;
            // the range is still built so it holds a value ready for that moment.
            ShowAll = true;
            // The range runs from the user's configured default start to the moment this model is
            // built, so its end does not move forward while the panel stays open.
            dateTimeRange = new ObservableDateTimeRange(AppSettingsStore.Instance.UserGeneralSettings.ViewDefaultStartDateTime, DateTime.Now);
        }

        /// <summary>
        /// Makes a working copy of this model.
        /// </summary>
        /// <returns> The working copy. </returns>
        public TrustDistributionSettingsSnapshot MakeWorkingCopy() => new TrustDistributionSettingsSnapshot(this);

        /// <summary>
        /// The date/time range of the trust distributions.
        /// </summary>
        public ObservableDateTimeRange DateTimeRange => dateTimeRange;

        /// <summary>
        /// Whether or not to worry about the date/time range in showing trust distributions.
        /// </summary>
        public bool ShowAll
        {
            // SetProperty is given the property through an expression so the change notification
            // carries the name "ShowAll"; renaming the property keeps the notification in step.
            get => showAll;
            set => SetProperty(ref showAll, value, () => ShowAll);
        }
    }
}
