using PortfolioManager.Core;
using PortfolioManager.UI.ViewPanel.Grid.Basic.TrustDistribution;

/// <summary>Holds a copy of the settings of a trust distribution grid panel.</summary>
public sealed class TrustDistributionSettingsSnapshot
{
    /// <summary>Copy of the date and time range of the panel.</summary>
    private readonly ObservableDateTimeRange _DateTimeRange;

    /// <summary>Whether the panel shows all entries.</summary>
    private readonly bool _ShowAll;

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="TrustDistributionSettingsSnapshot"/>
    /// class.
    /// </summary>
    /// <param name="model">The panel model to copy the settings from.</param>
    public TrustDistributionSettingsSnapshot(TrustDistributionsGridViewPanelModel model)
    {
        // Cloned so that later changes to the panel's range do not alter this snapshot; the bool
        // below is copied by value.
        _DateTimeRange = model.DateTimeRange.Clone();
        _ShowAll = model.ShowAll;
    }

    /// <summary>Gets the copied date and time range.</summary>
    public ObservableDateTimeRange GetDateTimeRange()
    {
        return _DateTimeRange;
    }

    /// <summary>Gets whether all entries are shown.</summary>
    public bool GetShowAll()
    {
        return _ShowAll;
    }
}
