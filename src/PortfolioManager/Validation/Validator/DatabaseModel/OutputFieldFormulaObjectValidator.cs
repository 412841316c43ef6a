/*
 * Validates an output field formula against its rules for the Save action, reporting any errors
 * under a display name taken from the formula's name or, when that is blank, a new-formula label.
 */
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
    public sealed class OutputFieldFormulaObjectValidator : ValidatorBase
    {
        public OutputFieldFormulaObjectValidator( OutputFieldFormulaObject outputFieldFormulaObject )
        {
            string objectName = string.IsNullOrWhiteSpace( outputFieldFormulaObject.Name ) ? "New Output Field Formula" : string.Format( "Output Field Formula {0}", outputFieldFormulaObject.Name );

            ValidateObject<OutputFieldFormulaObject, OutputFieldFormulaValidator>( objectName, outputFieldFormulaObject, new[] { TransactionAction.Save } );
        }
    }
}
