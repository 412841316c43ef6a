/*
 * Checks the column-to-field mapping page of the transaction import. Each mapped column is
 * validated, each field type mapped more than once is reported once, and each required field left
 * unmapped is reported. All errors share one label.
 */
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.UI.Window.ImportTransaction;
using System.Collections.Generic;
using System.Linq;

namespace PortfolioManager.Validation.Validator.UI.Window.ImportTransaction;

public sealed class Page1ModelValidator : ValidatorBase
{
    /// <summary>
    /// Field types that must each be mapped to at least one column before the import page passes.
    /// </summary>
    private static readonly List<FieldType> RequiredFieldTypes = new List<FieldType>
    {
        FieldType.TransactionType,
        FieldType.Symbol,
        FieldType.TransactionDateTime,
        FieldType.Quantity,
        FieldType.Price
    };

    public Page1ModelValidator(Page1Model item)
    {
        // The mapping checks run only when the page model's own rules pass through ValidateObject.
        if (ValidateObject<Page1Model, Page1ModelRules>(ResourceStrings.Lookup(-467644118), item, ResourceStrings.Lookup(-467416225)))
        {
            // Columns set to FieldType.None are dropped here. Any number of unmapped columns
            // therefore never counts as a duplicate and never satisfies a required field.
            IEnumerable<PortfolioManager.ImportTransaction.Core.ColumnToFieldMap> mappedColumns = item.ColumnToFieldMaps.Where((PortfolioManager.ImportTransaction.Core.ColumnToFieldMap map) => map.FieldType != FieldType.None);
            // Keys are the field types seen so far. The value records whether a duplicate error
            // has already been raised for that type.
            Dictionary<FieldType, bool> dictionary = new Dictionary<FieldType, bool>();
            foreach (PortfolioManager.ImportTransaction.Core.ColumnToFieldMap map in mappedColumns)
            {
                // Each column's own rules are checked, but the result does not stop the duplicate
                // or required-field checks.
                ValidateObject<PortfolioManager.ImportTransaction.Core.ColumnToFieldMap, ColumnMapValidator>(ResourceStrings.Lookup(-467644118), map, ResourceStrings.Lookup(-467416225));
                bool value;
                // The first time a field type appears it is added with false. The second time it
                // is reported and set to true, so later repeats are silent. For example, Price
                // mapped to three columns gives one error.
                if (dictionary.TryGetValue(map.FieldType, out value))
                {
                    if (!value)
                    {
                        SelectOption duplicateDisplay = EnumDisplayCache.GetDisplay(map.FieldType);
                        string text2 = string.Format(ResourceStrings.Lookup(-467644121), duplicateDisplay.Display);
                        AddError(ResourceStrings.Lookup(-467644118), text2);
                        dictionary[map.FieldType] = true;
                    }
                }
                else
                {
                    dictionary.Add(map.FieldType, value: false);
                }
            }
            // Runs after every column has been recorded, so a required type counts as present even
            // if it was also reported as a duplicate.
            foreach (FieldType fieldType in RequiredFieldTypes)
            {
                if (!dictionary.ContainsKey(fieldType))
                {
                    SelectOption missingDisplay = EnumDisplayCache.GetDisplay(fieldType);
                    string text2 = string.Format(ResourceStrings.Lookup(-467642650), missingDisplay.Display);
                    AddError(ResourceStrings.Lookup(-467644118), text2);
                }
            }
        }
    }
}
