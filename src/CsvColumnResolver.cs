using System;
using System.Data;
using System.Linq;
using PortfolioManager.DatabaseModel.ImportTransaction;

/// <summary>
/// Resolves the column of a <see cref="DataTable"/> that belongs to a given <see cref="CsvDataColumnObject"/>.
/// </summary>
public sealed class CsvColumnResolver
{
    private readonly CsvDataColumnObject columnObject;

    /// <summary>
    /// Creates an instance from the given arguments.
    /// </summary>
    /// <param name="csvDataColumnObject">The CSV data column object.</param>
    public CsvColumnResolver(CsvDataColumnObject csvDataColumnObject)
    {
        columnObject = csvDataColumnObject;
    }

    /// <summary>
    /// Gets the csv data column object.
    /// </summary>
    /// <value>
    /// The csv data column object.
    /// </value>
    public CsvDataColumnObject CsvDataColumnObject => columnObject;

    /// <summary>
    /// Gets a value indicating whether the column needs preprocessing.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if a preprocessing type and code are set; otherwise, <c>false</c>.
    /// </returns>
    public bool HasPreprocessing()
    {
        // Preprocessing counts only when both a type other than None and non-blank code are set.
        bool isPreprocessing = CsvDataColumnObject.PreprocessingType != PreprocessingType.None;

        return isPreprocessing && !string.IsNullOrWhiteSpace(CsvDataColumnObject.PreprocessingCode);
    }

    /// <summary>
    /// Determines whether the given <see cref="DataTable"/> contains the source column.
    /// </summary>
    /// <param name="dataTable">The data table.</param>
    /// <returns></returns>
    public bool SourceColumnExists(DataTable dataTable)
    {
        // By index, the column exists when the index is below the column count; a negative index
        // is not rejected here.
        if (!CsvDataColumnObject.UseColumnName)
            return CsvDataColumnObject.ColumnIndex < dataTable.Columns.Count;

        // By name, the lookup follows DataTable name matching.
        return dataTable.Columns.Contains(CsvDataColumnObject.ColumnName);
    }

    /// <summary>
    /// Determines whether the given <see cref="DataTable"/> contains the resulting column.
    /// </summary>
    /// <param name="dataTable">The data table.</param>
    /// <returns></returns>
    public bool ColumnExists(DataTable dataTable)
    {
        // A generated column is looked up by its new name, not the source name.
        if (CsvDataColumnObject.PreprocessingType == PreprocessingType.GenerateNewColumn)
            return dataTable.Columns.Contains(CsvDataColumnObject.NewColumnName);

        return SourceColumnExists(dataTable);
    }

    /// <summary>
    /// Determines whether both the source and the resulting column exist in the specified data table.
    /// </summary>
    /// <param name="dataTable">The data table.</param>
    /// <returns></returns>
    public bool IsColumnReady(DataTable dataTable)
    {
        // Ready needs the source column too, even when the result column is a generated one.
        if (SourceColumnExists(dataTable))
            return ColumnExists(dataTable);

        return false;
    }

    /// <summary>
    /// Gets column name from either the <see cref="CsvDataColumnObject.ColumnIndex"/> column of
    /// the <paramref name="dataTable"/> if we don't use the <see cref="CsvDataColumnObject.ColumnName"/>.
    /// If <see cref="CsvDataColumnObject.UseColumnName"/> is true, it returns <see cref="CsvDataColumnObject.ColumnName"/>.
    /// </summary>
    /// <param name="dataTable">The data table.</param>
    /// <returns></returns>
    public string GetSourceColumnName(DataTable dataTable)
    {
        if (CsvDataColumnObject.UseColumnName)
            return CsvDataColumnObject.ColumnName;

        // Throws if the index is out of range; check SourceColumnExists first.
        return dataTable.Columns[CsvDataColumnObject.ColumnIndex].ColumnName;
    }

    /// <summary>
    /// Gets the name of the column that resembles the <see cref="CsvDataColumnObject"/>.
    /// It returns <see cref="CsvDataColumnObject.NewColumnName"/>,
    /// if the <see cref="CsvDataColumnObject.PreprocessingType"/> is <see cref="PreprocessingType.GenerateNewColumn"/>,
    /// otherwise the source column name.
    /// </summary>
    /// <param name="dataTable">The data table.</param>
    /// <returns></returns>
    public string GetResultColumnName(DataTable dataTable)
    {
        // For a generated column the result name comes from configuration and may not be in the
        // table yet.
        if (CsvDataColumnObject.PreprocessingType == PreprocessingType.GenerateNewColumn)
            return CsvDataColumnObject.NewColumnName;

        return GetSourceColumnName(dataTable);
    }
}
