/*
 * Holds the bindable inputs of a ticker change adjustment: the effective time, the ticker to
 * change from and to, whether the change applies to all users, and whether open and closed trades
 * are included. With no constructor, the time starts as DateTime.MinValue, both tickers start null
 * and every flag starts false.
 */
using System;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.UI.Window.Trade.Adjustment.TickerChange
{
    public class TickerChangeModel : SimpleBindableObject
    {
        private DateTime effectiveDateTime;
        private TickerBaseObject tickerBaseObject;
        /// <summary>
        /// Backs SelectedToTickerBaseObject even though the names differ. The lambda passed to
        /// SetProperty, not the field, names the property.
        /// </summary>
        private TickerBaseObject newTickerBaseObject;
        private bool applyToAllUsers;
        private bool includeClosedTrades;
        private bool includeOpenTrades;

        public DateTime EffectiveDateTime
        {
            get => effectiveDateTime;
            set => SetProperty(ref effectiveDateTime, value, () => EffectiveDateTime);
        }

        public TickerBaseObject SelectedFromTickerBaseObject
        {
            get => tickerBaseObject;
            set => SetProperty(ref tickerBaseObject, value, () => SelectedFromTickerBaseObject);
        }

        public TickerBaseObject SelectedToTickerBaseObject
        {
            get => newTickerBaseObject;
            set => SetProperty(ref newTickerBaseObject, value, () => SelectedToTickerBaseObject);
        }

        public bool ApplyToAllUsers
        {
            get => applyToAllUsers;
            set => SetProperty(ref applyToAllUsers, value, () => ApplyToAllUsers);
        }

        /// <summary>
        /// IncludeClosedTrades and IncludeOpenTrades are independent flags, so both can be true or
        /// both false.
        /// </summary>
        public bool IncludeClosedTrades
        {
            get => includeClosedTrades;
            set => SetProperty(ref includeClosedTrades, value, () => IncludeClosedTrades);
        }

        public bool IncludeOpenTrades
        {
            get => includeOpenTrades;
            set => SetProperty(ref includeOpenTrades, value, () => IncludeOpenTrades);
        }
    }
}
