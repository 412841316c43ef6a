/*
 * Works out, from the header row of an imported table, which column feeds which import field.
 * BuildColumnMappings creates one ColumnToFieldMap per column and pulls a parameter out of the
 * header text. ApplyColumnMetadata then overlays field types and parameters from resolvers keyed
 * by column name. AssignFieldTypes picks field types by matching column names against
 * case-insensitive patterns assembled from resource strings. All three change the same map objects
 * in place, so the order in which a caller runs the last two decides which field type survives.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.ImportTransaction.Core;

public sealed class ColumnToFieldMapBuilder
{
    /// <summary>
    /// Returns one map per column in column order, except that a leading boolean column is left
    /// out, so a five-column table with such a column yields four maps.
    /// </summary>
    public static IList<ColumnToFieldMap> BuildColumnMappings(DataTable firstRecordDataTable)
    {
        var returnList = new ResultList<ColumnToFieldMap>();
        // The pattern is built once and reused for every header, and its named group supplies the
        // parameter text read below.
        var regEx = RegexFactory.Create(ResourceStrings.Lookup(-467443796), ResourceStrings.Lookup(-467443804));

        for (int columnIndex = 0; columnIndex < firstRecordDataTable.Columns.Count; columnIndex++)
        {
            var dataColumn = firstRecordDataTable.Columns[columnIndex];

            // Because of the short-circuit, HasBooleanFirstColumn is only consulted for the first
            // column; when it reports true, that column gets no map at all.
            if (columnIndex == 0 && CsvImportHelper.HasBooleanFirstColumn(firstRecordDataTable))
                continue;


            var columnToFieldMap = new ColumnToFieldMap(dataColumn.ColumnName);
            var codeMatch = regEx.Match(dataColumn.ColumnName);
            // Headers that don't match leave ParameterValue untouched here.
            if (codeMatch.Success)
            {
                columnToFieldMap.ParameterValue = codeMatch.Groups[ResourceStrings.Lookup(-467532453)].Value;
            }
            returnList.Add(columnToFieldMap);


        }

        return returnList;
    }

    /// <summary>
    /// Copies the resolver's field type onto each map whose ColumnName is a key of the dictionary;
    /// maps with no entry are left exactly as they were.
    /// </summary>
    public static void ApplyColumnMetadata(
        IEnumerable<ColumnToFieldMap> columnToFieldMapList,
        IReadOnlyDictionary<string, CsvColumnResolver> activeDbColumnHeaderDictionary)
    {
        foreach (var columnToFieldMap in columnToFieldMapList)
        {
            if (!activeDbColumnHeaderDictionary.TryGetValue(columnToFieldMap.ColumnName, out CsvColumnResolver columnResolver))
                continue;

            columnToFieldMap.FieldType = columnResolver.CsvDataColumnObject.FieldType;

            // A blank resolver parameter does not overwrite one already taken from the header text
            // in BuildColumnMappings.
            if (!string.IsNullOrWhiteSpace(columnResolver.CsvDataColumnObject.ParameterValue))
            {
                columnToFieldMap.ParameterValue = columnResolver.CsvDataColumnObject.ParameterValue;
            }
        }
    }

    /// <summary>
    /// Walks every FieldType member in declaration order and lets each claim at most one column.
    /// Because later members run after earlier ones, a column matched by two members ends up with
    /// the later one. Some members share pattern terms, for example None and TransactionDateTime,
    /// and TickSize and TickValue.
    /// </summary>
    public static void AssignFieldTypes(IEnumerable<ColumnToFieldMap> columnToFieldMapList)
    {
        foreach (FieldType fieldType in Enum.GetValues(typeof(FieldType)).Cast<FieldType>())
        {
            // None is matched like any other member, so a column whose name fits its pattern is
            // given FieldType.None unless a later member claims it.
            if (fieldType == FieldType.None)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467532457), ResourceStrings.Lookup(-467521154)));
            }
            else if (fieldType == FieldType.InstrumentType)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467532443), ResourceStrings.Lookup(-467521154)));
            }
            else if (fieldType == FieldType.PositionType)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467532534), ResourceStrings.Lookup(-467521154)));
            }
            else if (fieldType == FieldType.Market)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467429710)));
            }
            else if (fieldType == FieldType.Symbol)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467431587)));
            }
            else if (fieldType == FieldType.TransactionDateTime)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467532457), ResourceStrings.Lookup(-467443449), ResourceStrings.Lookup(-467532539)));
            }
            else if (fieldType == FieldType.Price)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467425653)));
            }
            else if (fieldType == FieldType.Quantity)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467415430)));
            }
            else if (fieldType == FieldType.IsFixedMargin)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467532528), ResourceStrings.Lookup(-467532503), ResourceStrings.Lookup(-467532507)));
            }
            else if (fieldType == FieldType.LeverageOrMarginPerContract)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467529297), ResourceStrings.Lookup(-467532490), ResourceStrings.Lookup(-467532507), ResourceStrings.Lookup(-467502385), ResourceStrings.Lookup(-467502395)));
            }
            else if (fieldType == FieldType.TickSize)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467423548), ResourceStrings.Lookup(-467502380)));
            }
            else if (fieldType == FieldType.TickValue)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467423548), ResourceStrings.Lookup(-467425675)));
            }
            else if (fieldType == FieldType.LotSize)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467502365), ResourceStrings.Lookup(-467502380)));
            }
            else if (fieldType == FieldType.TradeCurrencyConversionRate)
            {
                // Only this member is given two alternative patterns, and a column matching either
                // one is taken.
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467529589), ResourceStrings.Lookup(-467532118), ResourceStrings.Lookup(-467502343), ResourceStrings.Lookup(-467502450)), CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467529589), ResourceStrings.Lookup(-467466284), ResourceStrings.Lookup(-467502450)));
            }
            else if (fieldType == FieldType.BrokerageExpenses)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467502459), ResourceStrings.Lookup(-467426745)));
            }
            else if (fieldType == FieldType.MarginExpenses)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467532507), ResourceStrings.Lookup(-467426745)));
            }
            else if (fieldType == FieldType.OtherExpenses)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467502443), ResourceStrings.Lookup(-467426745)));
            }
            else if (fieldType == FieldType.Note)
            {
                AutomatchFieldTypeToColumns(columnToFieldMapList, fieldType, CreateRegExFromProductNameExpressionList(ResourceStrings.Lookup(-467502431)));
            }
            else
            {
                // Any FieldType member without a branch here throws, so adding a member to the
                // enum means adding its pattern terms here as well.
                throw new InvalidEnumException(fieldType, ResourceStrings.Lookup(-467502404));
            }
        }
    }

    /// <summary>
    /// Assembles a fixed prefix, then for each term the formatted term followed by a fixed tail,
    /// then a fixed suffix. With terms A and B this gives prefix, format(A), tail, format(B), tail,
    /// suffix; with no terms it gives just prefix and suffix. The resulting pattern ignores case
    /// and culture.
    /// </summary>
    private static Regex CreateRegExFromProductNameExpressionList(params string[] stringArray)
    {
        var regExStringBuilder = new System.Text.StringBuilder(ResourceStrings.Lookup(-467502512));
        for (int index = 0; index < stringArray.Length; index++)
        {
            regExStringBuilder.AppendFormat(ResourceStrings.Lookup(-467502482), stringArray[index]);
            regExStringBuilder.Append(ResourceStrings.Lookup(-467502470));
        }
        regExStringBuilder.Append(ResourceStrings.Lookup(-467502477));
        var regEx = new Regex(regExStringBuilder.ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        return regEx;
    }
    /// <summary>
    /// Scans columns in list order and tries each pattern per column. The first column matching any
    /// pattern gets fieldType, and the scan stops with true, so later matching columns keep their
    /// current type. Returns false, changing nothing, when no column matches.
    /// </summary>
    private static bool AutomatchFieldTypeToColumns(IEnumerable<ColumnToFieldMap> columnToFieldMapList, FieldType fieldType, params Regex[] regExArray)
    {
        foreach (var map in columnToFieldMapList)
        {
            foreach (var regExMatch in regExArray)
            {
                if (regExMatch.IsMatch(map.ColumnName))
                {
                    map.FieldType = fieldType;
                    return true;
                }
            }
        }
        return false;
    }

}
