/*
 * Maps each template column whose source column exists in the table to its resolver, keyed by the
 * result column name the resolver derives from that table.
 */
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.DatabaseModel.ImportTransaction;


public sealed class CsvColumnMapper
{
    public static System.Collections.Generic.IReadOnlyDictionary<string, CsvColumnResolver> BuildColumnMap(System.Data.DataTable dataTable, CsvDataTemplateObject csvDataTemplateObject)
    {
        IList<CsvDataColumnObject> csvDataColumnObjects = csvDataTemplateObject.CsvDataColumnObjects;

        IEnumerable<CsvColumnResolver> enumerable =
            csvDataColumnObjects.Select(so => new CsvColumnResolver(so)).Where(csvColumn => csvColumn.SourceColumnExists(dataTable));

        System.Collections.Generic.Dictionary<string, CsvColumnResolver> dic = new System.Collections.Generic.Dictionary<string, CsvColumnResolver>();

        foreach (CsvColumnResolver csvColumn in enumerable)
        {
            string tokenize = csvColumn.GetResultColumnName(dataTable);

            // Dictionary.Add throws ArgumentException if two resolvers produce the same result
            // column name.
            dic.Add(tokenize, csvColumn);
        }

        return dic;
    }
}
