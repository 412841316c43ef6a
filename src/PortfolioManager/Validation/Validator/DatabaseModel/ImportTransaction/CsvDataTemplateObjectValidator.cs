/*
 * Validates a CSV data template for saving and, when asked, rejects it if another template with
 * the same name is found. The name check runs only after the template's own rules pass.
 */
using System.Linq;
using PortfolioManager.DatabaseModel.ImportTransaction;

namespace PortfolioManager.Validation.Validator.DatabaseModel.ImportTransaction
{
    public sealed class CsvDataTemplateObjectValidator : ValidatorBase
    {
        public CsvDataTemplateObjectValidator( CsvDataTemplateObject csvDataTemplateObject, bool checkForUniqueness )
        {
            string objectName = string.IsNullOrWhiteSpace( csvDataTemplateObject.Name ) ? "New CSV Data Template" : string.Format( "CSV Data Template {0}", csvDataTemplateObject.Name );

            if ( !ValidateObject<CsvDataTemplateObject, CsvDataTemplateValidator>( objectName, csvDataTemplateObject, new[] { TransactionAction.Save } ) )
                return;

            // Any result other than this template counts as a clash, so re-saving a template whose
            // query finds only itself passes.
            if ( checkForUniqueness && CsvDataTemplateCache.FindTemplatesByName( csvDataTemplateObject.UnitOfWork, true, csvDataTemplateObject.Name ).Any( csvDataTemplateObject2 => csvDataTemplateObject2 != csvDataTemplateObject ) )
                AddError( objectName, "CSV Data Template name is not unique." );
        }
    }
}
