/*
 * Turns CSV text into a DataTable and runs per-column preprocessing formulas over its rows.
 * ParseCsv builds the table with a leading boolean "Select" column, followed by one string column
 * per CSV field. AddMissingColumns then creates any result columns the column resolvers will write
 * to. ApplyImportRows evaluates each resolver's formula on every row and writes the result back,
 * collecting failures by row index instead of stopping. The formula evaluators are cached for the
 * duration of one ApplyImportRows call, keyed by result column name.
 */
using System.Collections.Generic;
using System;
using System.Data;
using System.Linq;
using System.Threading;
using PortfolioManager.Util;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.ImportTransaction.Core;
using CsvHelper.Configuration;
using CsvHelper;
using System.IO;
using Views;

public sealed class CsvImportHelper
{
	/// <summary>
	/// Adds each resolver's result column unless a column with that name already exists, so
	/// repeated calls or duplicate names add nothing.
	/// </summary>
	public static void AddMissingColumns(DataTable dataTable, IEnumerable<CsvColumnResolver> columns)
	{
		foreach (var column in columns)
		{
			var csvName = column.GetResultColumnName(dataTable);

			if (dataTable.Columns.Contains(csvName))
				continue;

			dataTable.Columns.Add(csvName);
		}
	}

	/// <summary>
	/// The returned dictionary is keyed by zero-based row index, and entries are created only
	/// through GetOrCreate when a problem is recorded. Both a missing source column and a formula
	/// error skip just that column on that row, and the remaining columns and rows still run.
	/// </summary>
	public static IReadOnlyDictionary<int, Errors> ApplyImportRows(IBusinessModelState businessModel, DataTable table, IEnumerable<ColumnToFieldMap> columnToFieldMaps, IReadOnlyDictionary<string, CsvColumnResolver> columns, CancellationToken cancellationToken)
	{
		// Build a dictionary that will map the line index to the rule errors

		var errors = new AutoCreateDictionary<int, Errors>();

		var preprocessingFormulasPerColumn = new Dictionary<string, FormulaEvaluator>();

		// Loop through each element of the preprocessing list. do this once for each line

		int line;

		// Only maps whose column is in the table, has a resolver, is ready and has preprocessing
		// are kept, so the later columns[...] lookup cannot miss; the result is ordered via
		// SelectWithOptions keyed on PreprocessingType.
		var csvDataColumnsWithPreprocessing = EnumerableExtensions.SelectWithOptions(columnToFieldMaps.Where(columnToFieldMap => table.Columns.Contains(columnToFieldMap.ColumnName) && columns.TryGetValue(columnToFieldMap.ColumnName, out var csvDataColumn) && csvDataColumn.IsColumnReady(table) && csvDataColumn.HasPreprocessing()).Select(columnToFieldMap => columns[columnToFieldMap.ColumnName]), col => col.CsvDataColumnObject.PreprocessingType, new EnumOrder<PreprocessingType>(Array.Empty<PreprocessingType>()));

		for (line = 0; line < table.Rows.Count; line++)
		{
			// Cancellation is checked once per row, so a cancelled import stops between rows and
			// leaves earlier rows already rewritten.
			cancellationToken.ThrowIfCancellationRequested();

			table.Rows[line].BeginEdit();

			foreach (var column in csvDataColumnsWithPreprocessing)
			{
				var csvColumnAsStr = column.GetSourceColumnName(table);
				var resultColumn = column.GetResultColumnName(table);

				if (!TryGetValue(table.Rows[line], csvColumnAsStr, out var evaluateValue))
				{
					errors.GetOrCreate(line).AddError("Row", $"CSV data column {csvColumnAsStr} does not exist");

					continue;
				}

				// Because the cache key is the result column, two resolvers that write the same
				// column share the first one's compiled formula text.
				var preprocessingFormula = GetOrCreatePreprocessingFormula(preprocessingFormulasPerColumn, resultColumn, businessModel, column.CsvDataColumnObject.PreprocessingCode);

				// "Values" exposes the whole row, including the Select flag at index 0 when the
				// table came from ParseCsv, while "Value" is the single source cell.
				var parameters = new Dictionary<string, object>
				{
					{ "Values", table.Rows[line].ItemArray },
					{ "Value", evaluateValue }
				};

				var evaluationResult = ResultConverter.ExtractString(preprocessingFormula.Evaluate(parameters));

				if (evaluationResult.ResultType == Views.ResultKind.Error)
				{
					errors.GetOrCreate(line).AddError(resultColumn, evaluationResult.Error);

					continue;
				}

				if (!TrySetValue(table.Rows[line], resultColumn, evaluationResult.Value))
				{
					errors.GetOrCreate(line).AddError("Row", $"CSV data column {resultColumn} does not exist");
				}
			}

			table.Rows[line].EndEdit();
		}

		return errors;
	}

	/// <summary>
	/// The DataRow name indexer throws ArgumentException for an unknown column, and this helper and
	/// TrySetValue turn that into a false return.
	/// </summary>
	private static bool TryGetValue(DataRow dataRow, string columnName, out object value)
	{
		try
		{
			value = dataRow[columnName];

			return true;
		}
		catch (ArgumentException)
		{
			value = null;

			return false;
		}
	}

	private static bool TrySetValue(DataRow dataRow, string columnName, object value)
	{
		try
		{
			dataRow[columnName] = value;

			return true;
		}
		catch (ArgumentException)
		{
			return false;
		}
	}

	private static FormulaEvaluator GetOrCreatePreprocessingFormula(Dictionary<string, FormulaEvaluator> preprocessingFormulas, string csvName, IBusinessModelState businessModel, string preprocessingFormulaText)
	{
		if (!preprocessingFormulas.TryGetValue(csvName, out var preprocessingFormula))
		{
			preprocessingFormula = new FormulaEvaluator(businessModel, preprocessingFormulaText);

			preprocessingFormulas.Add(csvName, preprocessingFormula);
		}

		return preprocessingFormula;
	}

	/// <summary>
	/// Returns false for a table with no columns, and otherwise checks only the type of the first
	/// column, as created by ParseCsv.
	/// </summary>
	public static bool HasBooleanFirstColumn(DataTable table)
	{
		if ((table.Columns.Count > 0) && (table.Columns[0].DataType == typeof(bool)))
		{
			return true;
		}

		return false;
	}

	public static Result<DataTable> ParseCsv(string text, IReadOnlyCustomCsvConfiguration csvConfig)
	{
		const bool HasBooleanFirstColumnConst = true;

		using (var textReader = new StringReader(text))
		{
			// Lines are skipped on the raw reader before CsvHelper sees them, so the header, if
			// any, is the first line after the skipped ones.
			textReader.SkipLines(csvConfig.NumberOfLinesToSkip);

			var configuration = new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture);

			configuration.IgnoreBlankLines = true;
			// A record whose field count differs from the first makes CsvHelper throw, which the
			// catch below turns into an ErrorResult.
			configuration.DetectColumnCountChanges = true;
			configuration.TrimOptions = TrimOptions.Trim;
			configuration.HasHeaderRecord = csvConfig.HasHeaderRecord;
			configuration.AllowComments = csvConfig.AllowComments;
			configuration.Comment = csvConfig.Comment;
			configuration.Delimiter = csvConfig.Delimiter;
			configuration.Quote = csvConfig.Quote;
			configuration.Mode = csvConfig.IgnoreQuotes ? CsvMode.NoEscape : CsvMode.RFC4180;

			using (var csvReader = new CsvReader(textReader, configuration))
			{
				var table = new DataTable();

				table.BeginLoadData();

				try
				{
					if (!csvReader.Read())
					{
						return new ErrorResult("No data found");
					}

					table.Columns.Add("Select", typeof(bool));

					if (csvConfig.HasHeaderRecord)
					{
						// The first record read is consumed as the header, so a file holding only
						// a header row yields "No data found".
						csvReader.ReadHeader();

						if (!csvReader.Read())
						{
							return new ErrorResult("No data found");
						}

						foreach (var fieldName in csvReader.HeaderRecord)
						{
							table.Columns.Add(fieldName);
						}
					}
					else
					{
						// Column count comes from the first data record; e.g. three fields give
						// columns Select, Column 0, Column 1, Column 2.
						for (var i = 0; i < csvReader.Parser.Count; i++)
						{
							table.Columns.Add("Column " + i.ToString());
						}
					}

					// The values buffer is reused for every row; slot 0 stays false, and fields
					// are copied from index 1, so with three fields a row becomes false, a, b, c.
					var values = new object[table.Columns.Count];

					if (HasBooleanFirstColumnConst)
					{
						values[0] = false;
					}

					do
					{
						Array.Copy(csvReader.Parser.Record, 0, values, (HasBooleanFirstColumnConst ? 1 : 0), csvReader.Parser.Count);

						table.LoadDataRow(values, LoadOption.Upsert);

					} while (csvReader.Read());

					return ValueResult.Wrap(table);
				}
				catch (Exception exception)
				{
					return new ErrorResult(exception);
				}
				finally
				{
					// Runs on every exit, including the early "No data found" returns and caught
					// exceptions.
					table.EndLoadData();
				}
			}
		}
	}
}
