/*
 * Fetches historical dividends for an instrument by posting a form request to a URI built from a
 * template and reading back a JSON table. GetDividends binds the symbol into the template,
 * RequestHtml sends the POST and returns the response text, and each deserialized row becomes a
 * FrankedDividend. GetSettings describes a throttled feed, and the static identity properties
 * report it as retired.
 */
using PortfolioManager.Core;
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.DataFeed.Core.Plugin.Standard;
using System;
using System.Linq;
using System.Net;
using Newtonsoft.Json;

public sealed class HistoricalDividendFeed : HistoricalDividendDataFeedBase
{
    private readonly UriTemplate newDataFeed;

    private readonly Uri newDataFeedBackingField;

    public HistoricalDividendFeed()
    {
        this.newDataFeed = new UriTemplate(ResourceStrings.Lookup(-467410927));
        this.newDataFeedBackingField = new Uri(ResourceStrings.Lookup(-467410492));
    }

    public static string ID => ResourceStrings.Lookup(-467410436);

    public static string Name => ResourceStrings.Lookup(-467410517);

    public static string Version => ResourceStrings.Lookup(-467403260);

    public static string Author => ResourceStrings.Lookup(-467403246);

    public static bool IsRetired => true;

    public static string RequestMonitorId => ResourceStrings.Lookup(-467410606);

    /// <summary>
    /// Throttling allows at most 5 requests in each 1-second window.
    /// </summary>
    public static IDataFeedSettings GetSettings()
    {
        DataFeedSettingsWrapper<HistoricalDividendFeed> settings = new DataFeedSettingsWrapper<HistoricalDividendFeed>(
                ExpressionMode.Simple);
        settings.CommonSettings.ThrottleRequests = true;
        settings.CommonSettings.MaximumNumberOfRequests = 5;
        settings.CommonSettings.ThrottleTimeSpanInSeconds = 1;
        return settings;
    }

    public override IHistoricalDividend[] GetDividends(SymbolBase instrument, Optional<IHistoricalDividend> dividends, DateTime begin, DateTime end)
    {
        Uri uri = this.BindUri(instrument.Symbol);
        string htmlString = RequestHtml(uri);
        // Dates parse with the looked-up format and are left with an unspecified DateTime kind.
        var serializerSettings = new JsonSerializerSettings
        {
            DateFormatString = ResourceStrings.Lookup(-467410585),
            DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
        };
        // Marking every error as handled makes Json.NET skip any value it cannot convert instead
        // of throwing, so a bad field leaves that member at its default.
        serializerSettings.Error = (sender, args) => args.ErrorContext.Handled = true;
        var dividendDetails = JsonConvert.DeserializeObject<DataTableResponse>(htmlString, serializerSettings);

        // The franking rate arrives as a percentage and is scaled to a fraction, so 70 becomes
        // 0.70; every dividend starts with status New.
        var finalDividends = dividendDetails.Data.Select(ask => new FrankedDividend(ask.ExDividendDate, ask.PayableDate, ask.Amount, (ask.FrankingRate / 100m), HistoricalDividendStatus.New)).ToArray();
        return finalDividends;
    }

    private string RequestHtml(Uri cusipOrSymbol)
    {
        // The request body is the looked-up format string filled in with 100.
        string requestPayload = string.Format(ResourceStrings.Lookup(-467410572), 100);

        var request = (HttpWebRequest)WebRequest.Create(cusipOrSymbol);
        request.Method = ResourceStrings.Lookup(-467409718);
        request.ContentLength = requestPayload.Length;
        request.ContentType = ResourceStrings.Lookup(-467409727);

        using (var writer = new System.IO.StreamWriter(request.GetRequestStream()))
        {
            writer.Write(requestPayload);
            writer.Close();
        }

        string responsePayload = string.Empty;

        // The whole response body is returned as one string for GetDividends to deserialize.
        using (var reader = new System.IO.StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream()))
        {
            responsePayload = reader.ReadToEnd();
            reader.Close();
        }

        return responsePayload;
    }

    /// <summary>
    /// Binds the symbol to one named template variable against the base address set in the
    /// constructor.
    /// </summary>
    private Uri BindUri(string cusipOrSymbol)
    {
        var dataFeedUriBindings = new System.Collections.Specialized.NameValueCollection();
        dataFeedUriBindings.Add(ResourceStrings.Lookup(-467403633), cusipOrSymbol);

        return this.newDataFeed.BindByName(this.newDataFeedBackingField, dataFeedUriBindings);
    }
}
