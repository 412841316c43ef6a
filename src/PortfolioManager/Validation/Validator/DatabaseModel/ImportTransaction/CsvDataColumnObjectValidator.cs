/*
 * Checks one column of a CSV data template against the rest of its template. The column's own
 * rules run first, and any preprocessing code is then scanned by the formula manager. Finally, the
 * column's field type must not be shared by another column in the supplied collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.ImportTransaction;

namespace PortfolioManager.Validation.Validator.DatabaseModel.ImportTransaction
{
    public sealed class CsvDataColumnObjectValidator : ValidatorBase
    {
        public CsvDataColumnObjectValidator( IEnumerable<CsvDataColumnObject> allCsvDataColumnObjects, CsvDataColumnObject csvDataColumnObject )
        {
            if ( !ValidateObject<CsvDataColumnObject, CsvDataColumnValidator>( "CSV Data Template Column", csvDataColumnObject, new[] { TransactionAction.Save } ) )
                return;

            // Only the two preprocessing types that carry code have it scanned, and the formula
            // manager's exception message becomes the error text.
            if ( csvDataColumnObject.PreprocessingType == PreprocessingType.Preprocess || csvDataColumnObject.PreprocessingType == PreprocessingType.GenerateNewColumn )
            {
                Exception exceptionOut;

                if ( !CsvServices.GetFormulaManager().ValidateAndScanFormulaInput( csvDataColumnObject.PreprocessingCode, out exceptionOut ) )
                    AddError( "CSV Data Template Column", exceptionOut.Message );
            }

            // The collection may include this column itself, because the reference test excludes
            // it. With three columns where two share a field type, each of those two gets this
            // error when it is validated.
            if ( allCsvDataColumnObjects.Any( csvDataColumnObject2 => csvDataColumnObject2.FieldType == csvDataColumnObject.FieldType && csvDataColumnObject2 != csvDataColumnObject ) )
                AddError( "CSV Data Template Column", "Columns in a Template must have unique Data Types." );
        }
    }
}
