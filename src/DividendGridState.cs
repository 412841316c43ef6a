/*
 * Captures a dividend grid panel's date range and show-all flag at construction and returns them
 * through two getters.
 */
using System.Linq.Expressions;
using PortfolioManager.UI.ViewPanel.Grid.Basic.Custom;
using PortfolioManager.Core;

public sealed class DividendGridState
{
   private readonly ObservableDateTimeRange _dateTimeRange;
   private readonly bool                    _showAll;

   public DividendGridState(CustomAustralianDividendGridViewPanelModel dividendGridViewPanelModel)
   {
      _dateTimeRange = dividendGridViewPanelModel.DateTimeRange.Clone();
      // The bool is copied by value, so later changes to the panel's flag do not reach this state.
      _showAll       = dividendGridViewPanelModel.ShowAll;
   }

   public ObservableDateTimeRange GetDateTimeRange() { return _dateTimeRange; }

   public bool GetShowAll() { return _showAll; }
}
