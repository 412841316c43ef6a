/*
 * Downloads end-of-day quotes for one symbol as CSV over HTTP and turns each complete row into an
 * IEndOfDayQuote. Requests need a versioned crumb held in a static UpdateChecker: its primary text
 * goes into the cookie header and its secondary text into a query parameter. When a wrapped
 * response contains "html>" or the server answers 401, LoadCrumbAndCookies refreshes the crumb,
 * and the request is rebuilt and retried within two tries. Unexpected content and parse failures
 * send a diagnostic mail, capped at three per process, and then throw. The market chosen through
 * the settings from GetSettings adds its ticker suffix to the symbol.
 */
using CsvHelper;
using CsvHelper.Configuration;
using MailKit.Net.Smtp;
using MimeKit;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;
using PortfolioManager.DataFeed.Core.Plugin.Setting;
using PortfolioManager.DataFeed.Core.Plugin.Standard;
using PortfolioManager.DataFeed.Plugin.Yahoo;
using PortfolioManager.DataFeed.Plugin.Yahoo.YahooEndOfDay;
using PortfolioManager.Utility;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;

public sealed class YahooEndOfDayFeed : EndOfDayDataFeedBase
{
	private VersionedLabel loadedCrumb;
	private readonly ProxyWebClient webClient;
	private readonly UriTemplate urlTemplate;
	private readonly Uri urlHost;
	private readonly CsvConfiguration csvConfig;

	/// <summary>
	/// Serves both as the lock object and as the holder of the shared crumb that every instance
	/// reads and refreshes.
	/// </summary>
	private static readonly UpdateChecker crumbCreationLock;

	private YahooFinanceMarket queriedMarket;

	/// <summary>
	/// Counts test mails across all instances for the whole process and is guarded by mailLock.
	/// </summary>
	private static int mailSent;
	private static object mailLock;

	static YahooEndOfDayFeed()
	{
		mailSent = 0;
		mailLock = new object();
		crumbCreationLock = new UpdateChecker();
		// Loads the shared crumb before any instance exists so the constructor can read it, and
		// the result of the fetch is not checked.
		crumbCreationLock.FetchWithRetries("PortfolioManager.DataFeed.Plugin.Yahoo.YahooCrumb", 10);
	}

	public YahooEndOfDayFeed()
	{
		lock (crumbCreationLock)
		{
			this.loadedCrumb = crumbCreationLock.GetDefinition();
		}
		
		this.webClient = new ProxyWebClient();
		// The cookie comes from the crumb's primary text, and later reloads overwrite this header
		// instead of adding another.
		this.webClient.Headers.Add(HttpRequestHeader.Cookie, this.loadedCrumb.GetPrimaryText());
		
		this.urlTemplate = new UriTemplate(Resources.RohDetailUrlFragment);
		this.urlHost = new Uri(Resources.ServiceHost);

		// Invariant culture keeps number and date parsing independent of the machine locale.
		this.csvConfig = new CsvConfiguration(CultureInfo.InvariantCulture);
		this.csvConfig.HasHeaderRecord = true;
		this.csvConfig.IgnoreBlankLines = true;
		this.csvConfig.TrimOptions = TrimOptions.Trim;
		this.csvConfig.Delimiter = Resources.CsvDelimiter;
	}

	public static string ID
	{
		get { return "9CB222F4-C35E-4DFC-A405-E2C51783762C"; }
	}

	public static string Name
	{
		get { return "PortfolioManager.DataFeed.Yahoo"; }
	}

	/// <summary>
	/// The version of this plugin.
	/// </summary>
	public static string Version
	{
		get
		{
			return "6.0.0";
		}
	}

	public static string Author
	{
		get { return "Portfolio Manager (https://plugins.example/datafeeds)"; }
	}

	public static bool IsRetired
	{
		get { return false; }
	}

	public static string RequestMonitorId
	{
		get { return "PortfolioManager_Plugins_Yahoo"; }
	}

	public static IDataFeedSettings GetSettings()
	{
		var dataFeedSettings = new DataFeedSettingsWrapper<YahooEndOfDayFeed>(ExpressionMode.Simple);

		// Throttling allows two requests per one-second span.
		dataFeedSettings.CommonSettings.ThrottleRequests = true;
		dataFeedSettings.CommonSettings.MaximumNumberOfRequests = 2;
		dataFeedSettings.CommonSettings.ThrottleTimeSpanInSeconds = 1;

		// The market defaults to the registry's first market, and validation reports a "Not
		// specified." message when the value is null.
		dataFeedSettings
			.GetSimpleSettings()
			.AddSelectItemSetting<YahooFinanceMarket>
			(
				"Market",
				"The market that should be used for getting the equity",
				ResourceStrings.Lookup(-467409515),
				instance => instance.GetMarket(),
				(instance, market) => instance.SetMarket(market),
				YahooFinanceMarketRegistry.GetYahooMarkets(),
				CollectionHelpers.FirstOrDefaultArray(YahooFinanceMarketRegistry.GetYahooMarkets()),
				x => x.MarketName,
				x => x.MarketName,
				(x, y) => x == null ? new OptionalString("Not specified.") : OptionalString.CreateEmpty()
			);
		return dataFeedSettings;
	}

	public YahooFinanceMarket GetMarket()
	{
		return this.queriedMarket;
	}

	private void SetMarket(YahooFinanceMarket yahooFinanceMarket)
	{
		this.queriedMarket = yahooFinanceMarket;
	}

	public override IEndOfDayQuote[] GetQuotes(SymbolBase securityIdentifiers, Optional<IEndOfDayQuote> lastQuote, DateTime fromDate, DateTime toDate)
	{
		DateTime currentDate = DateTime.Now;
		// The end date is clamped to now, and a range that is reversed or spans less than one
		// whole day, such as 09:00 to 20:00 on one day where Days is 0, returns no quotes without
		// any request.
		toDate = toDate > currentDate ? currentDate : toDate;

		if (fromDate > toDate || (toDate - fromDate).Days < 1)
		{
			return new IEndOfDayQuote[0];
		}

		var queryString = new NameValueCollection();
		queryString.Add(Resources.QueryParameterNameCrumb, this.loadedCrumb.GetSecondaryText());
		queryString.Add(Resources.QueryParameterNameSymbol, securityIdentifiers.Symbol + this.GetMarket().TickerSymbolSuffix);
		// DateTimeOffset reads Unspecified and Local dates as local time, so the Unix seconds
		// depend on the machine's time zone.
		queryString.Add(Resources.QueryParameterNameStartDateUnix, new DateTimeOffset(fromDate).ToUnixTimeSeconds().ToString());
		queryString.Add(Resources.QueryParameterNameEndDateUnix, new DateTimeOffset(toDate).ToUnixTimeSeconds().ToString());

		// The first try can be spent on a crumb reload, and if both tries end in a reload, the
		// loop falls through and an empty array is returned.
		const int numberOfTries = 2;

		Uri uri = this.urlTemplate.BindByName(this.urlHost, queryString);

		for (int n = 0; n < numberOfTries; n++)
		{
			try
			{
				string result = this.webClient.DownloadString(uri);

				if (StringHelper.IsWrapped(result))
				{
					// HTML is returned on invalid crumbs, reload and retry
					if (result.Contains("html>"))
					{
						// The crumb travels in both the cookie and the query, so both are
						// refreshed and the URI is rebuilt before retrying.
						this.LoadCrumbAndCookies();

						this.webClient.Headers[HttpRequestHeader.Cookie] = this.loadedCrumb.GetPrimaryText();

						queryString[Resources.QueryParameterNameCrumb] = this.loadedCrumb.GetSecondaryText();
						uri = this.urlTemplate.BindByName(this.urlHost, queryString);

						continue;
					}

					// Other wrapped content is not retried: a mail is attempted and a plain
					// Exception leaves the method, since only WebException is caught below.
					SendCrazyQuoteTestMail(uri.ToString(), result);
					throw new Exception("Unexpected HTML result with content returned. No cookie and crumb reload were triggered.");
				}

				try
				{
					IEndOfDayQuote[] quotes;
					using (var reader = new CsvReader(new StringReader(result), this.csvConfig))
					{
						// The record map is registered on each reader's context.
						reader.Context.RegisterClassMap<YahooRecordMap>();
						var results = new ResultList<IEndOfDayQuote>();
						while (reader.Read())
						{
							var record = reader.GetRecord<YahooEndOfDayRecord>();
							// Rows missing any price or the volume are skipped, so gaps in the
							// data yield fewer quotes rather than an error.
							if (record?.Volume != null && record.Close != null && record.Open != null && record.High != null && record.Low != null)
							{
								// Open interest and both aux values are set to 0, and the date's
								// kind is cleared to Unspecified.
								var endOfDayQuote = new PortfolioManager.Core.Quote.EndOfDayQuote(
									close: record.Close.Value,
									open: record.Open.Value,
									high: record.High.Value,
									low: record.Low.Value,
									volume: record.Volume.Value,
									openInterest: 0,
									dateTime: DateTime.SpecifyKind(record.Date, DateTimeKind.Unspecified),
									aux1: 0,
									aux2: 0,
									quoteStatus: QuoteStatus.New);

								results.Add(endOfDayQuote);
							}
						}

						quotes = results.ToArray();
					}

					return quotes;
				}
				catch (Exception ex)
				{
					// Any parse failure is mailed and rethrown as a plain Exception, which the
					// WebException handler below does not catch.
					SendStrangeResultTestMail(uri.ToString(), result, ex);
					throw new Exception("Data was being loaded fine earlier. Unable to parse due to an exception thrown.");
				}
			}
			catch (WebException webException)
			{
				// A 401 reloads the crumb and retries, a 400 ends the loop with an empty result,
				// and every other failure, including one without an HTTP response, is rethrown.
				HttpWebResponse response = webException.Response as HttpWebResponse;
				if (response != null)
				{
					if (response.StatusCode == HttpStatusCode.Unauthorized)
					{
						this.LoadCrumbAndCookies();

						this.webClient.Headers[HttpRequestHeader.Cookie] = this.loadedCrumb.GetPrimaryText();

						queryString[Resources.QueryParameterNameCrumb] = this.loadedCrumb.GetSecondaryText();
						uri = this.urlTemplate.BindByName(this.urlHost, queryString);
						continue;
					}

					if (response.StatusCode == HttpStatusCode.BadRequest)
					{
						break;
					}
				}

				throw;
			}
		}

		return new IEndOfDayQuote[0];
	}

	/// <summary>
	/// Sends a test e-mail if processing a response results in an exception.
	/// </summary>
	private static Optional<Exception> SendStrangeResultTestMail(string url, string content, Exception exception)
	{
		// The subject carries the plugin name and the exception's full type name.
		string subject = "[" + Name + "] " + exception.GetType().FullName + " while processing response";
		string body = string.Format(ResourceStrings.Lookup(-467412297), url, exception.Message, content);

		return SendTestMail(subject, body);
	}

	/// <summary>
	/// Sends a test e-mail if an unexpected result was returned that did not trigger a crumb reload.
	/// </summary>
	private static Optional<Exception> SendCrazyQuoteTestMail(string url, string content)
	{
		string subject = "[" + Name + "] " + nameof(SendCrazyQuoteTestMail);
		string body = string.Format(ResourceStrings.Lookup(-467412474), url, content);

		return SendTestMail(subject, body);
	}

	/// <summary>
	/// Sends a test e-mail.
	/// The maximum number of e-mails sent per application run is capped to 3.
	/// </summary>
	private static Optional<Exception> SendTestMail(string subject, string body)
	{
		lock (mailLock)
		{
			// No recipient set in the data feed settings: nothing is sent.
			if (mailSent < 3 && !string.IsNullOrEmpty(Resources.TestMailRecipient))
			{
				// The counter rises before sending, so failed sends also count toward the cap of
				// three.
				mailSent++;
				var from = new MailboxAddress(string.Empty, Resources.TestMailSender);
				var to = new MailboxAddress(string.Empty, Resources.TestMailRecipient);

				var message = new MimeMessage();
				BodyBuilder bodyBuilder = new BodyBuilder();
				message.From.Add(from);
				message.To.Add(to);
				message.Subject = subject;
				bodyBuilder.TextBody = body;
				message.Body = bodyBuilder.ToMessageBody();

				return SendMail(message);
			}

			// No mail is sent when the cap is reached or no recipient is set, and this returns the
			// same value as a successful send.
			return (Optional<Exception>)OptionFactory.GetSharedInstance();
		}
	}

	/// <summary>
	/// Wrapper for actually sending the mail
	/// </summary>
	private static Optional<Exception> SendMail(MimeMessage message)
	{
		using (var smtp = new SmtpClient())
		{
			try
			{
				// Sends through the local machine on port 25 without SSL.
				smtp.Connect("127.0.0.1", 25, false);

				// Removing the mechanism keeps the client from authenticating with it.
				smtp.AuthenticationMechanisms.Remove(Resources.TestMailAuthenticationMechanism);
				smtp.Send(message);
				smtp.Disconnect(true);

				return (Optional<Exception>)OptionFactory.GetSharedInstance();
			}
			catch (Exception ex)
			{
				// Failures are returned instead of thrown, so mailing never interrupts quote
				// loading.
				return (Optional<Exception>)ex;
			}
		}
	}

	/// <summary>
	/// Helper function for reading the content type header of a response
	/// </summary>
	private static bool TryGetContentTypeHeader(WebHeaderCollection webHeaderCollection, out string contentTypeValue)
	{
		try
		{
			// A missing header yields null with true, and false comes only when the indexer
			// throws.
			contentTypeValue = webHeaderCollection[HttpResponseHeader.ContentType];
			return true;
		}
		catch
		{
			contentTypeValue = null;
			return false;
		}
	}

	/// <summary>
	/// Executed if no valid data was downloaded. Unless this instance already holds a newer crumb
	/// than the shared one, the crumb and cookie are reloaded and taken over.
	/// </summary>
	private void LoadCrumbAndCookies()
	{
		lock (crumbCreationLock)
		{
			// With a shared version of 5, an instance holding 5 or less fetches again while one
			// holding 6 keeps its crumb, and a failed fetch also leaves the old crumb in place.
			if (crumbCreationLock.GetDefinition().Version >= this.loadedCrumb.Version)
			{
				if (crumbCreationLock.FetchWithRetries("PortfolioManager.DataFeed.Plugin.Yahoo.YahooCrumb", 10))
				{
					this.loadedCrumb = crumbCreationLock.GetDefinition();
				}
			}
		}
	}
}
