/*
 * Checks a market trading hours template before saving. After the template's own rules pass, each
 * period is turned into a weekly time range, every range is tested against every earlier one for
 * overlap, and the name is optionally checked against other templates. The overlap and name checks
 * are independent, so both kinds of error can be reported in one pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
    public sealed class MarketTradingHoursTemplateObjectValidator : ValidatorBase
    {
        public MarketTradingHoursTemplateObjectValidator( MarketTradingHoursTemplateObject marketTradingHoursTemplateObject, bool checkForUniqueness )
        {
            string objectName = string.IsNullOrWhiteSpace( marketTradingHoursTemplateObject.Name ) ? "New Market Trading Hours Template" : string.Format( "Market Trading Hours Template {0}", marketTradingHoursTemplateObject.Name );

            if ( !ValidateObject<MarketTradingHoursTemplateObject, MarketTradingHoursTemplateRules>( objectName, marketTradingHoursTemplateObject, new[] { TransactionAction.Save } ) )
                return;

            // All periods are converted once up front, so the nested loop below only compares.
            // With no periods or a single one, the loop body never runs.
            List<TradingWindow> festWeeklyTimeRanges = marketTradingHoursTemplateObject.MarketTradingHoursPeriodObjects.Select( marketTradingHoursPeriodObject => marketTradingHoursPeriodObject.ToWeeklyTimeRange() ).ToList();

            // Every pair of periods is compared, so an overlap is found whatever the order of
            // the list; one error is added for each overlapping
            // pair.
            for ( int i = 1; i < festWeeklyTimeRanges.Count; i++ )
            for ( int j = 0; j < i; j++ )
            {
                // With three periods that all overlap, the pairs (0,1), (0,2) and (1,2) each add
                // the same message, giving three identical errors.
                if ( festWeeklyTimeRanges[j].Overlaps( festWeeklyTimeRanges[i] ) )
                    AddError( objectName, "Configuration of Trading Hours for the Template appears to have include overlapping Trading Hours." );
            }

            if ( checkForUniqueness && MarketTradingHoursTemplateSource.QueryTemplatesByName( marketTradingHoursTemplateObject.UnitOfWork, true, marketTradingHoursTemplateObject.Name ).Any( marketTradingHoursTemplateObject2 => marketTradingHoursTemplateObject2 != marketTradingHoursTemplateObject ) )
                AddError( objectName, "Market Trading Hours Template name is not unique." );
        }
    }
}
