/*
 * Holds the validation shared by open-trade objects of any concrete type. The trade is checked
 * with its own rules, then its quantity records, and finally its open date is compared with the
 * earliest recorded sale. The ValidateObject return values are not checked, so a failure in one
 * step does not skip the later steps.
 */
using System;
using System.Linq;
using PortfolioManager.Database;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
	public abstract class OpenTradeBaseObjectValidator<ObjectT, ValidatorT> : ValidatorBase where ObjectT : OpenTradeBaseObject where ValidatorT : OpenTradeBaseValidator<ObjectT>, new()
	{
		protected OpenTradeBaseObjectValidator( string objectName, ObjectT openTradeBaseObject )
		{
			ValidateObject<ObjectT, ValidatorT>( objectName, openTradeBaseObject, new[] { TransactionAction.Save } );

			ValidateObject<OpenTradeQuantityObject, OpenTradeQuantityValidator>( objectName, openTradeBaseObject.OriginalOpenTradeQuantityObject, new[] { TransactionAction.Save } );

			// The current quantity record is checked only when more than one quantity record
			// exists.
			if ( openTradeBaseObject.OpenTradeQuantityObjects.Count > 1 )
				ValidateObject<OpenTradeQuantityObject, OpenTradeQuantityValidator>( "Current Values for " + objectName, openTradeBaseObject.CurrentOpenTradeQuantityObject, new[] { TransactionAction.Save } );

			if ( openTradeBaseObject.OpenTradeQuantityObjects.SelectMany( openTradeQuantityObject => openTradeQuantityObject.CloseTradeQuantityObjects ).Any() )
			{
				// Min over nullable dates skips nulls and returns null only when no record has a
				// first sale date.
				DateTime? earliestSellDateTime = openTradeBaseObject.OpenTradeQuantityObjects.Min( openTradeQuantityObject => openTradeQuantityObject.FirstSoldDateTime );

				if ( earliestSellDateTime != null )
				{
					// The open must be strictly earlier than the first sale, so an open at exactly
					// the earliest sale time is also an error.
					if ( openTradeBaseObject.TransactionDateTime >= earliestSellDateTime.Value )
					{
						string errorMessage = string.Format( "Trade Quantity is closed at {0}, but the Open Date/Time is not earlier.", earliestSellDateTime.Value );

						AddError( objectName, errorMessage );
					}
				}
			}
		}
	}
}
