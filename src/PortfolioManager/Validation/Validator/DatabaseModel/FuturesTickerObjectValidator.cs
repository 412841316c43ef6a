/*
 * Validates a futures ticker by passing a display name, the ticker and the duplicate-check flag to
 * the generic ticker validator base, paired with the futures rules type.
 */
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
    public sealed class FuturesTickerObjectValidator : TickerBaseObjectValidator<FuturesTickerObject, FuturesTickerRules>
    {
        public FuturesTickerObjectValidator( FuturesTickerObject futuresTickerObject, bool checkIfDuplicate )
            : base( MakeObjectName( futuresTickerObject ), futuresTickerObject, checkIfDuplicate )
        {
        }

        /// <summary>
        /// This method is static because it runs inside the base-constructor call, before this
        /// instance exists. A blank symbol gives the new-ticker label.
        /// </summary>
        private static string MakeObjectName( FuturesTickerObject futuresTickerObject )
        {
            return string.IsNullOrWhiteSpace( futuresTickerObject.Symbol ) ? "New Futures Ticker" : string.Format( "Futures Ticker {0}", futuresTickerObject.Symbol );
        }
    }
}
