using System;
using System.Threading;
using System.Windows;
using PortfolioManager.ImportTransaction.Core.Plugin;

/// <summary>
/// The clipboard as a CSV source. The text is taken when the source is created, on the window's
/// thread: the clipboard cannot be read from the worker thread that later asks for the text.
/// </summary>
public sealed class CsvClipboardSourcePlugin : ICsvSourcePlugin
{
    private readonly string _text;

    public CsvClipboardSourcePlugin()
    {
        _text = Clipboard.ContainsText() ? Clipboard.GetText() : null;
    }

    public Result<string> GetCsvText(CancellationToken cancellationToken, Action<string> updateLoadingMessage)
    {
        if (string.IsNullOrWhiteSpace(_text))
            return new ErrorResult("The clipboard holds no text.");

        return ValueResult.Wrap(_text);
    }
}
