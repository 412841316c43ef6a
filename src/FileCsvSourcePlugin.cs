using System;
using System.Threading;
using PortfolioManager.ImportTransaction.Core.Plugin;

public sealed class FileCsvSourcePlugin : ICsvSourcePlugin
{
    private readonly string _csvFilePath;

    public FileCsvSourcePlugin(string csvFilePath)
    {
        _csvFilePath = csvFilePath;
    }

    /// <inheritdoc />
    public Result <string> GetCsvText(CancellationToken cancellationToken, Action <string> onTextCompleted)
    {
        if (System.IO.File.Exists(_csvFilePath))
        {
            // The file holds a script; the text it evaluates to is the CSV.
            var csvText    = System.IO.File.ReadAllText(_csvFilePath);
            var csvContext = CsvServices.CreateFormulaScript(csvText);
            var csvValue = csvContext.Evaluate();
            if (csvValue.ResultType == Views.ResultKind.Value)
            {
                return ValueResult.Wrap <string>(csvValue.Value.ToString());
            }

            return csvValue.Error;
        }

        return new ErrorResult(new System.IO.FileNotFoundException(null, _csvFilePath));
    }
}
