using System;
using System.Threading;
using PortfolioManager.ImportTransaction.Core.Plugin;
using strings;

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
            var csvText    = System.IO.File.ReadAllText(_csvFilePath);
            var csvContext = CsvServices.createContext();
            csvContext.set(csvText);
            var csvValue = csvContext.evaluate();
            if (csvValue.isSuccess())
            {
                return ValueWrapper7.Wrap <string>(csvValue.getValue());
            }

            return new ErrorResult(R.CsvTextProcessingFailed);
        }

        return new ErrorResult(R.ItemNotFoundException + " " + _csvFilePath);
    }
}
