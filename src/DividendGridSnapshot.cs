/*
 * Captures a custom dividend grid panel's date range and show-all flag at construction. It keeps
 * the Clone of the range rather than the panel's own range.
 */
using System;
using PortfolioManager.Core;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Custom;

public sealed class DividendGridSnapshot
{
  private readonly ObservableDateTimeRange _ObservableDateTimeRange;
  private readonly Boolean _ShowAll;

  public DividendGridSnapshot(CustomDividendGridViewPanelModel customDividendGridViewPanelModel)
  {
    _ObservableDateTimeRange = customDividendGridViewPanelModel.DateTimeRange.Clone();
    _ShowAll = customDividendGridViewPanelModel.ShowAll;
  }

  /// <summary>
  /// This returns the same stored range on every call, so changes made through it alter the
  /// snapshot.
  /// </summary>
  public ObservableDateTimeRange GetDateTimeRange() => _ObservableDateTimeRange;
  public Boolean GetShowAll() => _ShowAll;
}
