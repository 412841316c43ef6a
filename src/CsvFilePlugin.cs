/*
 * Reads the whole text of a file at a path fixed at construction and returns it as a result, or an
 * error result when no file exists there.
 */
using System.IO;
using PortfolioManager.ImportTransaction.Core.Plugin;
using System;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using HtmlAgilityPack;

public sealed class CsvFilePlugin : ICsvSourcePlugin
{
    private readonly string _filePath;

    public CsvFilePlugin(string filePath)
    {
        _filePath = filePath;
    }

    public Result<string> GetCsvText(CancellationToken cancellationToken, System.Action<string> log)
    {
        // A missing file becomes an error result, but read failures after this check are not
        // caught here.
        if (!File.Exists(_filePath))
            return (Result<string>)new ErrorResult("No file exits on path " + _filePath);
        
        return ValueResult.Wrap(File.ReadAllText(_filePath));
    }
}
