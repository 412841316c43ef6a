/*
 * Validates a layout for saving and, optionally, checks the name against other layouts found
 * through the layout's category.
 */
using System.Linq;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
    public sealed class LayoutObjectValidator : ValidatorBase
    {
        public LayoutObjectValidator( LayoutObject layoutObject, bool checkForUniqueness )
        {
            string objectName = string.IsNullOrWhiteSpace( layoutObject.Name ) ? "New Layout" : string.Format( "Layout {0}", layoutObject.Name );

            if ( !ValidateObject<LayoutObject, LayoutObjectRules>( objectName, layoutObject, new[] { TransactionAction.Save } ) )
                return;

            // The layout's category is passed to the query along with the name, and any returned
            // layout other than this one is a clash.
            if ( checkForUniqueness && UserLayoutManager.QueryLayouts( layoutObject.UnitOfWork, true, layoutObject.LayoutCategoryObject, layoutObject.Name ).Any( layoutObject2 => layoutObject2 != layoutObject ) )
                AddError( objectName, "Layout name is not unique." );
        }
    }
}
