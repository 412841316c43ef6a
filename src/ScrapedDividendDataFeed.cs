using System;
using PortfolioManager.Core;
using PortfolioManager.DataFeed.Core.Plugin;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using log4net;
using Newtonsoft.Json.Linq;
using OpenScraping;
using OpenScraping.Config;
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.DataFeed.Core.Plugin.Standard;
using PortfolioManager.DataFeed.Core.Plugin.Standard.Setting;
using PortfolioManager.Util.DateTimeParse;

/// <summary>
/// Reads a company's full dividend history from a JSON endpoint and maps each complete row to a
/// dividend; a row with any blank field is dropped before mapping.
/// </summary>
public sealed class ScrapedDividendDataFeed : HistoricalDividendDataFeedBase
{
    private readonly UriTemplate baseUriTemplate;

    private readonly Uri baseUri;

    private readonly ProxyWebClient webClient;

    public ScrapedDividendDataFeed()
    {
        webClient = new ProxyWebClient();
        // The template is absolute, so binding against baseUri yields the API host, not the base
        // address.
        baseUriTemplate = new UriTemplate("https://uk-api.investing.com/company/dividends/historical-dividends/equity?pair-id={pair-id}&interval=all&page=1");
        baseUri = new Uri("https://uk.investing.com/");
    }

    public static string ID => "FD7177C4-27A8-43FB-B748-C57D127DC7DC";

    public static string Name => "UK Inv";

    public static string Version => Plugin.CurrentVersion;

    public static string Author => "Sam Carter";

    public static bool IsRetired => false;

    /// <summary>
    /// Id to correlate HTTP requests to this plugin.
    /// </summary>
    public static string RequestMonitorId => "UK Inv";

    /// <summary>
    /// Get Settings
    /// </summary>
    public static IDataFeedSettings GetSettings()
    {
        // Allows at most 4 requests per 1 second window for this feed.
        return new DataFeedSettingsWrapper<ScrapedDividendDataFeed>(ExpressionMode.Simple) { CommonSettings = { ThrottleRequests = true, MaximumNumberOfRequests = 4, ThrottleTimeSpanInSeconds = 1 } };
    }

    /// <inheritdoc />
    public override IHistoricalDividend[] GetDividends(SymbolBase company, Optional<IHistoricalDividend> existingDividends, DateTime fromDate, DateTime toDate)
    {
        string symbol = company.Symbol;
        // The symbol is bound as the pair-id query value, so it must be the service's pair
        // identifier, not a ticker.
        Uri uri = CreateRequestUri(symbol);
        // The response body is JSON despite the variable name; a failed download throws out of
        // this method.
        string html = webClient.DownloadString(uri);

        IReadOnlyList<IReadOnlyDictionary<string, string>> results = ParseHistoricalDividendList(html);

        // Keys are always present here because ParseHistoricalDividendList only returns rows where
        // all four values are non-empty, so a throw below means a value failed to parse.
        ResultList<FrankedDividend> dividends = new ResultList<FrankedDividend>(results.Count);

        foreach (IReadOnlyDictionary<string, string> entry in results)
        {
            if (!TryGetDateTime(entry, "date", out DateTime exDate))
            {
                throw new Exception("Failed to find the Ex Date of historical dividend");
            }

            if (!TryGetDecimal(entry, "divAmount", out decimal amount))
            {
                throw new Exception("Failed to find the Amount of historical dividend");
            }

            if (!TryGetDecimal(entry, "divYield", out decimal yield))
            {
                throw new Exception("Failed to find the Yield of historical dividend");
            }

            if (!TryGetDateTime(entry, "paymentDate", out DateTime paymentDate))
            {
                throw new Exception("Failed to find the Pay Date of historical dividend");
            }

            // fromDate, toDate and existingDividends are not applied; every row returned by the
            // service is included.
            FrankedDividend dividend = new FrankedDividend(exDate, paymentDate, amount, yield, HistoricalDividendStatus.New);

            dividends.Add(dividend);
        }

        return dividends.ToArray();
    }

    private Uri CreateRequestUri(string symbol)
    {
        NameValueCollection nameValueCollection = new NameValueCollection
        {
            {"pair-id", symbol}
        };

        Uri baseSearchUri = baseUriTemplate.BindByName(baseUri, nameValueCollection);

        return baseSearchUri;
    }

    private static bool TryGetDateTime(IReadOnlyDictionary<string, string> cells, string key, out DateTime dateTime)
    {
        if (cells.TryGetValue(key, out string cell))
        {
            // Dates are read as UK day-month order, so "03/04/2020" becomes 3 April, not 4 March.
            if (DateTimeStringParser.TryParseResolvedDate(cell, DateTimeFormat.UK_DATE, out TimeOffsetValue dateTimeParseResult))
            {
                dateTime = dateTimeParseResult.DateTime;
                return true;
            }
        }

        dateTime = default(DateTime);
        return false;
    }

    private static bool TryGetDecimal(IReadOnlyDictionary<string, string> cells, string key, out decimal result)
    {
        if (cells.TryGetValue(key, out string cell))
        {
            // Strips everything but digits, 'e', signs, dots and commas, so "1.25%" becomes "1.25"
            // and "£0.40" becomes "0.40".
            cell = Regex.Replace(cell, @"[^\de\+\-.,]", string.Empty);

            // Uses the invariant culture, so ',' reads as a group separator and '.' as the decimal
            // separator on every machine.
            if (decimal.TryParse(cell, NumberStyles.Number, CultureInfo.InvariantCulture, out result))
            {
                return true;
            }
        }

        result = default;
        return false;
    }

    private static IReadOnlyList<IReadOnlyDictionary<string, string>> ParseHistoricalDividendList(string json)
    {
        ResultList<Dictionary<string, string>> rows = new ResultList<Dictionary<string, string>>();

        // Selects the "data" array and copies four fields from each item as text.
        JContainer jsonStructuredData = new StructuredDataExtractor(StructuredDataConfig.ParseJsonString(@"{
  'data': {
    'type': 'Collection',
    'sourceType': 'InnerJson',
    'selector': 'data',
    'children': [
      {
        'type': 'Text',
        'template': '{date}',
        'jpath': 'date'
      },
      {
        'type': 'Text',
        'template': '{divAmount}',
        'jpath': 'divAmount'
      },
      {
        'type': 'Text',
        'template': '{divYield}',
        'jpath': 'divYield'
      },
      {
        'type': 'Text',
        'template': '{paymentDate}',
        'jpath': 'paymentDate'
      }
    ]
  }
}")).Extract(json);

        JToken results = jsonStructuredData["data"];

        if (results != null)
        {
            foreach (var node in results.Children())
            {
                // Collection results are expected under a "children" node; a node without one
                // contributes no rows.
                var row = node["children"];

                if (row != null)
                {
                    foreach (var result in row.Children())
                    {
                        var cells = new Dictionary<string, string>();

                        cells["date"] = ChainExtensions.SelectOrDefault(result["date"], token => token.ToString().Trim());
                        cells["divAmount"] = ChainExtensions.SelectOrDefault(result["divAmount"], token => token.ToString().Trim());
                        cells["divYield"] = ChainExtensions.SelectOrDefault(result["divYield"], token => token.ToString().Trim());
                        cells["paymentDate"] = ChainExtensions.SelectOrDefault(result["paymentDate"], token => token.ToString().Trim());

                        // Drops a row if any field is missing or empty, which keeps GetDividends
                        // from throwing on partial entries.
                        if (!cells.Values.Any(string.IsNullOrEmpty))
                        {
                            rows.Add(cells);
                        }
                    }
                }
            }
        }

        return rows;
    }
}
