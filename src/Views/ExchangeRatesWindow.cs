using DevExpress.Xpf.Core;

namespace Views
{
    /// <summary>
    /// The window that Main.cs OnExchangeRatesClick opens. No file of the program says what it shows, so it is
    /// the plain window, with no content.
    /// </summary>
    [ViewName("ExchangeRates")]
    public sealed class ExchangeRatesWindow : DXWindow
    {
        public ExchangeRatesWindow(UserSession session)
        {
        }
    }
}
