/*
 * Plugin that produces CSV text wrapped in a Result. It takes a cancellation token and a callback
 * for updating the loading message.
 */
using System.Threading;

namespace PortfolioManager.ImportTransaction.Core.Plugin
{
    public interface ICsvSourcePlugin
    {
        Result<string> GetCsvText(
            CancellationToken             cancellationToken
            , System.Action<System.String> updateLoadingMessage
        );
    }
}
