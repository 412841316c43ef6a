/*
 * Validates an instrument formula for saving. If requested, it then looks up formulas by the same
 * name and reports a clash when any of them is a different object.
 */
using System.Linq;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
    public sealed class InstrumentFormulaObjectValidator : ValidatorBase
    {
        public InstrumentFormulaObjectValidator( InstrumentFormulaObject instrumentFormulaObject, bool checkForUniqueness )
        {
            string objectName = string.IsNullOrWhiteSpace( instrumentFormulaObject.Name ) ? "New Instrument Formula" : string.Format( "Instrument Formula {0}", instrumentFormulaObject.Name );

            if ( !ValidateObject<InstrumentFormulaObject, InstrumentFormulaValidator>( objectName, instrumentFormulaObject, new[] { TransactionAction.Save } ) )
                return;

            // This check is skipped when the object's own rules fail, because the constructor has
            // already returned. An existing formula whose query finds only itself passes.
            if ( checkForUniqueness && InstrumentFormulaStore.FindByName( instrumentFormulaObject.UnitOfWork, true, instrumentFormulaObject.Name ).Any( instrumentFormulaObject2 => instrumentFormulaObject2 != instrumentFormulaObject ) )
                AddError( objectName, "Instrument Formula name is not unique." );
        }
    }
}
