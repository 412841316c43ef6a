using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.Formula.Core;
using PortfolioManager.TimeSeries;
using Views;

internal static class TypeUtilities
{
	private static class TypeCodeTable
	{
		public static readonly Dictionary<Type, int> Codes = new Dictionary<Type, int>{
		{
			typeof(object),
			8
		},
		{
			typeof(byte),
			10
		},
		{
			typeof(sbyte),
			3
		},
		{
			typeof(short),
			25
		},
		{
			typeof(int),
			1
		},
		{
			typeof(long),
			26
		},
		{
			typeof(ushort),
			17
		},
		{
			typeof(uint),
			23
		},
		{
			typeof(ulong),
			9
		},
		{
			typeof(IntPtr),
			15
		},
		{
			typeof(UIntPtr),
			7
		},
		{
			typeof(float),
			19
		},
		{
			typeof(double),
			20
		},
		{
			typeof(bool),
			0
		},
		{
			typeof(char),
			12
		},
		{
			typeof(string),
			2
		}
	};
	}

	public static readonly Type ObjectTypeRef = typeof(object);

	public static readonly Type ValueTypeRef = typeof(ValueType);

	public static readonly Type EnumTypeRef = typeof(Enum);

	public static readonly Type NullableTypeDefinition = typeof(Nullable<>);

	public static readonly Assembly DeclaringAssembly = typeof(TypeUtilities).Assembly;

	public static bool IsNullableType(Type type)
	{
		// The open definition Nullable<> itself returns false; only constructed types such as int?
		// match.
		if (type.IsGenericType && !type.IsGenericTypeDefinition)
		{
			return type.GetGenericTypeDefinition() == NullableTypeDefinition;
		}
		return false;
	}

	/// <summary>
	/// Unwraps every level, so int[][] and int*&amp; both give int.
	/// </summary>
	public static Type GetRootElementType(Type type)
	{
		while (type.HasElementType)
		{
			type = type.GetElementType();
		}
		return type;
	}

	/// <summary>
	/// Removes only one level and leaves arrays alone: int&amp; gives int, but int[] is returned
	/// unchanged.
	/// </summary>
	public static Type StripElementType(Type type)
	{
		if (type.HasElementType && !type.IsArray)
		{
			type = type.GetElementType();
		}
		return type;
	}

	/// <summary>
	/// Walks from the outermost modifier inward. The innermost modifier ends up on top of the
	/// stack, so ApplyTypeModifiers pops it first and rebuilds the type in the right order. For
	/// example, int*[] pushes the array and then the pointer, and applying that stack to int gives
	/// int* and then int*[].
	/// </summary>
	public static Stack<TextSpan> ParseTypeModifiers(Type type)
	{
		Stack<TextSpan> stack = new Stack<TextSpan>();
		Type current = type;
		while (true)
		{
			if (current.IsArray)
			{
				// Start is used as a kind tag, not an offset: 2 means array (Length holds the
				// rank), 1 means by-ref and 0 means pointer. ApplyTypeModifiers reads the same
				// codes.
				stack.Push(new TextSpan
				{
					Start = 2,
					Length = current.GetArrayRank()
				});
			}
			else if (current.IsByRef)
			{
				stack.Push(new TextSpan
				{
					Start = 1
				});
			}
			else
			{
				if (!current.IsPointer)
				{
					break;
				}
				stack.Push(new TextSpan
				{
					Start = 0
				});
			}
			current = current.GetElementType();
		}
		return stack;
	}

	/// <summary>
	/// Trims modifier suffixes off the end of the name, outermost first. The result has the same
	/// stack shape as ParseTypeModifiers, so either output can be passed to ApplyTypeModifiers.
	/// Whatever is left of the name is not returned.
	/// </summary>
	public static Stack<TextSpan> ParseTypeModifiersFromName(string name)
	{
		Stack<TextSpan> stack = new Stack<TextSpan>();
		while (true)
		{
			if (name.EndsWith(ResourceStrings.Lookup(-467466907), StringComparison.Ordinal))
			{
				stack.Push(new TextSpan
				{
					Start = 1
				});
				// The first two suffixes are trimmed by one character and the third by two. These
				// lengths must stay in step with the looked-up suffix strings.
				name = name.Substring(0, name.Length - 1);
				continue;
			}
			if (name.EndsWith(ResourceStrings.Lookup(-467466883), StringComparison.Ordinal))
			{
				stack.Push(new TextSpan
				{
					Start = 0
				});
				name = name.Substring(0, name.Length - 1);
				continue;
			}
			if (name.EndsWith(ResourceStrings.Lookup(-467466891), StringComparison.Ordinal))
			{
				stack.Push(new TextSpan
				{
					Start = 2,
					Length = 1
				});
				name = name.Substring(0, name.Length - 2);
				continue;
			}
			if (name.EndsWith(ResourceStrings.Lookup(-467467006), StringComparison.Ordinal))
			{
				int rank = 1;
				int openIndex = -1;
				// Scans backwards from the character before the matched final character. Each
				// comma adds one to the rank, so a '[' followed by two commas gives rank 3.
				for (int index = name.Length - 2; index >= 0; index--)
				{
					switch (name[index])
					{
					case ',':
						rank++;
						continue;
					case '[':
						openIndex = index;
						// Setting index to -1 ends the loop once the opening bracket is found.
						index = -1;
						continue;
					}
					// Only commas may appear between the brackets. Any other character makes the
					// name unparseable.
					throw new InvalidOperationException(ResourceStrings.Lookup(-467466981));
				}
				// The whole name was scanned without finding an opening bracket.
				if (openIndex < 0)
				{
					throw new InvalidOperationException(ResourceStrings.Lookup(-467466987));
				}
				name = name.Substring(0, openIndex);
				stack.Push(new TextSpan
				{
					Start = 2,
					Length = rank
				});
				continue;
			}
			break;
		}
		return stack;
	}

	/// <summary>
	/// Empties the stack it is given. Entries with an unknown Start code are skipped without
	/// changing the type.
	/// </summary>
	public static Type ApplyTypeModifiers(Type type, Stack<TextSpan> modifiers)
	{
		while (modifiers.Count > 0)
		{
			TextSpan modifier = modifiers.Pop();
			switch (modifier.Start)
			{
			case 2:
				// Rank 1 must use the parameterless overload. MakeArrayType(1) produces a
				// multi-dimensional rank-1 array type, which is a different type from an ordinary
				// single-dimension array.
				if (modifier.Length == 1)
				{
					type = type.MakeArrayType();
				}
				else
				{
					type = type.MakeArrayType(modifier.Length);
				}
				break;
			case 1:
				type = type.MakeByRefType();
				break;
			case 0:
				type = type.MakePointerType();
				break;
			}
		}
		return type;
	}

	/// <summary>
	/// Exact table entries are checked first, so object and string get their own codes instead of
	/// the reference-type fallback. Enums are tested before the general value-type fallback.
	/// </summary>
	public static int GetSerializationTypeCode(Type type)
	{
		if (TypeCodeTable.Codes.TryGetValue(type, out var value))
		{
			return value;
		}
		if (type.IsArray)
		{
			return 16;
		}
		if (type.IsValueType)
		{
			if (type.IsSubclassOf(EnumTypeRef))
			{
				return 13;
			}
			if (IsNullableType(type))
			{
				return 22;
			}
			return 24;
		}
		return 18;
	}
}
internal sealed class SelectedAccountHolder<T>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T selectedAccountObject;

	[DebuggerHidden]
	public SelectedAccountHolder(T selectedAccountObject)
	{
		this.selectedAccountObject = selectedAccountObject;
	}

	public T SelectedAccountObject => selectedAccountObject;

	[DebuggerHidden]
	public override bool Equals(object obj)
	{
		if (obj is SelectedAccountHolder<T> other)
		{
			return EqualityComparer<T>.Default.Equals(selectedAccountObject, other.selectedAccountObject);
		}
		return false;
	}

	[DebuggerHidden]
	public override int GetHashCode()
	{
		// The constant offset plus the element hash keeps this consistent with Equals, which also
		// compares only the held object.
		return 190287975 + EqualityComparer<T>.Default.GetHashCode(selectedAccountObject);
	}

	[DebuggerHidden]
	public override string ToString()
	{
		T val = default(T);
		// A null held object is passed to the format as a null argument rather than being turned
		// into a string.
		object[] args = new object[1] { (!((object)(val = selectedAccountObject) is IFormattable) && val == null) ? null : val.ToString() };
		return string.Format(null, ResourceStrings.Lookup(-467465467), args);
	}
}
public sealed class DependencyPropertyRegistrar : TradeGroupSelectionControl
{
	private static readonly BindingPreserver bindingPreserver = new BindingPreserver(typeof(DependencyPropertyRegistrar), TradeGroupUnionObjectsProperty, new DependencyProperty[2]
	{
		IntermediateSelectedTradeGroupUnionObjectsProperty,
		SelectedTradeGroupUnionObjectsProperty
	});
}
public sealed class QuoteSeriesLoader
{
	[Serializable]
	private sealed class QuoteSelectors
	{
		public static readonly QuoteSelectors Instance = new QuoteSelectors();

		/// <summary>
		/// Delegates are created on first use and cached in these fields. If two threads race, the
		/// later write simply replaces an equivalent delegate.
		/// </summary>
		public static Func<IReadOnlyQuote, DateTime> EndOfDayDateSelector;

		public static Func<IReadOnlyQuote, DateTime> RealtimeDateSelector;

		public static Func<IReadOnlyQuote, DateTime> TickDateSelector;

		public static Func<IReadOnlyQuote, double> HighSelector;

		public static Func<IReadOnlyQuote, double> LowSelector;

		public static Func<IReadOnlyQuote, double> CloseSelector;

		public static Func<IReadOnlyQuote, double> OpenSelector;

		internal DateTime GetEndOfDayDate(IReadOnlyQuote quote)
		{
			return quote.DateTime;
		}

		internal DateTime GetRealtimeDate(IReadOnlyQuote quote)
		{
			return quote.DateTime;
		}

		internal double GetCloseValue(IReadOnlyQuote quote)
		{
			return quote.Close;
		}
	}

	public static bool TryGetQuoteSeriesInRange(DataFeedSession dataFeed, TickerKey tickerKey, TickerQuotesType quotesType, DateTime startDate, DateTime endDate, out QuoteTimeSeries series)
	{
		IDateRange range = new DateRange(startDate, endDate);
		return TryGetTrimmedQuoteSeries(dataFeed, tickerKey, quotesType, range, out series);
	}

	public static bool TryGetTrimmedQuoteSeries(DataFeedSession dataFeed, TickerKey tickerKey, TickerQuotesType quotesType, IDateRange range, out QuoteTimeSeries series)
	{
		// Only an Error result is rejected, and series is then null. Any other result type is
		// treated as usable data.
		Result<LazyProviderBase> result = dataFeed.GetTickerDataByKeyWithOptions(tickerKey, range);
		if (result.ResultType == ResultKind.Error)
		{
			series = null;
			return false;
		}
		series = BuildQuoteSeries(quotesType, result.Value);
		// Trim dereferences both bounds, so it runs only when this range check returns true.
		// Otherwise the full series is returned.
		if (range.__ndadf6ac63e0fc3993af8ad13(true))
		{
			series.Trim(range.StartDate.Value, range.EndDate.Value);
		}
		return true;
	}

	[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "<Pending>")]
	public static bool TryGetQuoteSeries(DataFeedSession dataFeed, TickerKey tickerKey, TickerQuotesType quotesType, out QuoteTimeSeries series)
	{
		Result<LazyProviderBase> result = dataFeed.GetTickerDataByKey(tickerKey);
		if (result.ResultType == ResultKind.Error)
		{
			series = null;
			return false;
		}
		series = BuildQuoteSeries(quotesType, result.Value);
		return true;
	}

	public static bool TryGetQuoteSeriesBySymbol(DataFeedSession dataFeed, string symbol, string exchange, TickerQuotesType quotesType, out QuoteTimeSeries series)
	{
		Result<LazyProviderBase> result = dataFeed.GetTickerDataBySymbol(symbol, exchange);
		if (result.ResultType == ResultKind.Error)
		{
			series = null;
			return false;
		}
		series = BuildQuoteSeries(quotesType, result.Value);
		return true;
	}

	[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "<Pending>")]
	public static bool TryGetQuoteData(DataFeedSession dataFeed, TickerKey tickerKey, out ITickerSummary summary)
	{
		Result<LazyProviderBase> result = dataFeed.GetTickerDataByKey(tickerKey);
		if (result.ResultType == ResultKind.Error)
		{
			summary = null;
			return false;
		}
		summary = result.Value.CreateSource().__n70e871c8cf9594c6ce2b55b7();
		return true;
	}

	[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "<Pending>")]
	public static bool TryGetQuoteBySymbol(DataFeedSession dataFeed, string symbol, string exchange, TickerQuotesType quotesType, out IReadOnlyQuote quote)
	{
		return TryExtractQuote(dataFeed.GetTickerDataBySymbol(symbol, exchange), quotesType, out quote);
	}

	[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "<Pending>")]
	public static bool TryGetQuote(DataFeedSession dataFeed, TickerKey tickerKey, TickerQuotesType quotesType, out IReadOnlyQuote quote)
	{
		return TryExtractQuote(dataFeed.GetTickerDataByKey(tickerKey), quotesType, out quote);
	}

	[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "<Pending>")]
	private static bool TryExtractQuote(Result<LazyProviderBase> result, TickerQuotesType quotesType, out IReadOnlyQuote quote)
	{
		// Only Success is accepted here, whereas the series loaders above reject only Error. A
		// successful result with no latest quote also returns false.
		if (result.ResultType == ResultKind.Success)
		{
			Optional<IReadOnlyQuote> latest = GetLatestQuote(quotesType, result.Value);
			if (latest.HasValue())
			{
				quote = latest.Value;
				return true;
			}
		}
		quote = null;
		return false;
	}

	private static QuoteTimeSeries BuildQuoteSeries(TickerQuotesType quotesType, LazyProviderBase provider)
	{
		QuoteTimeSeries result;
		switch (quotesType)
		{
		case TickerQuotesType.EndOfDay:
		{
			IReadOnlyList<IEndOfDayQuote> value = provider.GetCyhListProvider().zjp();
			Func<IReadOnlyQuote, DateTime> keySelector;
			if ((keySelector = QuoteSelectors.EndOfDayDateSelector) == null)
			{
				keySelector = (QuoteSelectors.EndOfDayDateSelector = QuoteSelectors.Instance.GetEndOfDayDate);
			}
			result = new QuoteTimeSeries(value, keySelector);
			break;
		}
		case TickerQuotesType.Realtime:
		{
			IReadOnlyList<IRealtimeQuote> value = provider.GetDomListProvider().zjp();
			Func<IReadOnlyQuote, DateTime> keySelector;
			if ((keySelector = QuoteSelectors.RealtimeDateSelector) == null)
			{
				keySelector = (QuoteSelectors.RealtimeDateSelector = QuoteSelectors.Instance.GetRealtimeDate);
			}
			result = new QuoteTimeSeries(value, keySelector);
			break;
		}
		case TickerQuotesType.Tick:
			result = new QuoteTimeSeries(provider.GetAhListProvider().zjp(), (IReadOnlyQuote quote) => quote.DateTime);
			break;
		default:
			// Quote types without a provider mapping throw rather than returning an empty series.
			throw new Exception(string.Format(ResourceStrings.Lookup(-467481359), ResourceStrings.Lookup(-467533784), quotesType));
		}
		return result;
	}

	[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "<Pending>")]
	private static Optional<IReadOnlyQuote> GetLatestQuote(TickerQuotesType quotesType, LazyProviderBase provider)
	{
		return quotesType switch
		{
			TickerQuotesType.EndOfDay => OptionFactory.UpcastOption<IReadOnlyQuote, IEndOfDayQuote>(provider.GetCyhSingleProvider()), 
			TickerQuotesType.Realtime => OptionFactory.UpcastOption<IReadOnlyQuote, IRealtimeQuote>(provider.GetDomSingleProvider()), 
			TickerQuotesType.Tick => OptionFactory.UpcastOption<IReadOnlyQuote, IQuoteSnapshot>(provider.GetAhSingleProvider()), 
			_ => throw new Exception(string.Format(ResourceStrings.Lookup(-467481359), ResourceStrings.Lookup(-467533784), quotesType)), 
		};
	}

	public static ValueTimeSeries SelectFieldSeries(QuoteTimeSeries series, QuoteFieldType fieldType)
	{
		switch (fieldType)
		{
		case QuoteFieldType.High:
		{
			QuoteTimeSeries quoteTimeSeries2 = series;
			Func<IReadOnlyQuote, double> fieldSelector;
			if ((fieldSelector = QuoteSelectors.HighSelector) == null)
			{
				fieldSelector = (QuoteSelectors.HighSelector = (IReadOnlyQuote quote) => quote.High);
			}
			return quoteTimeSeries2.SelectField(fieldSelector);
		}
		case QuoteFieldType.Low:
		{
			QuoteTimeSeries quoteTimeSeries2 = series;
			Func<IReadOnlyQuote, double> fieldSelector;
			if ((fieldSelector = QuoteSelectors.LowSelector) == null)
			{
				fieldSelector = (QuoteSelectors.LowSelector = (IReadOnlyQuote quote) => quote.Low);
			}
			return quoteTimeSeries2.SelectField(fieldSelector);
		}
		case QuoteFieldType.Close:
		{
			QuoteTimeSeries quoteTimeSeries2 = series;
			Func<IReadOnlyQuote, double> fieldSelector;
			if ((fieldSelector = QuoteSelectors.CloseSelector) == null)
			{
				fieldSelector = (QuoteSelectors.CloseSelector = QuoteSelectors.Instance.GetCloseValue);
			}
			return quoteTimeSeries2.SelectField(fieldSelector);
		}
		case QuoteFieldType.Open:
			return series.SelectField((IReadOnlyQuote quote) => quote.Open);
		default:
			throw new InvalidEnumException(fieldType, ResourceStrings.Lookup(-467525649));
		}
	}

	public static void UpdateTradePrice(DataFeedSession dataFeed, TradeBase trade, TickerQuotesType quotesType)
	{
		// A quote older than the trade's buy time is ignored, so a trade never shows a price from
		// before it was opened. Any existing price is then left as it was.
		if (TryGetQuote(dataFeed, trade.Ticker.TickerKey, quotesType, out var quote) && quote.DateTime >= trade.BuyDateTime)
		{
			trade.TickerPrice = DecimalConverter.ToNullableDecimal(quote.Close);
			trade.TickerPriceDateTime = quote.DateTime;
		}
	}

	[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "<Pending>")]
	public static void UpdateTradePriceAndTicker(DataFeedSession dataFeed, TradeBase trade, TickerQuotesType quotesType)
	{
		Result<LazyProviderBase> result = dataFeed.GetTickerDataByKey(trade.Ticker.TickerKey);
		if (result.ResultType == ResultKind.Success)
		{
			Optional<IReadOnlyQuote> latest = GetLatestQuote(quotesType, result.Value);
			if (latest.HasValue() && latest.Value.DateTime >= trade.BuyDateTime)
			{
				trade.TickerPrice = DecimalConverter.ToNullableDecimal(latest.Value.Close);
				trade.TickerPriceDateTime = latest.Value.DateTime;
			}
			// The ticker is refreshed whenever the feed call succeeds, even if the price was
			// skipped because the quote was stale or missing.
			trade.Ticker.Update(result.Value.CreateSource().__n70e871c8cf9594c6ce2b55b7());
		}
	}
}
[ViewName("EditCsvDataTemplate")]
public sealed class CsvDataTemplateEditor2 : ImportMappingWindowBase, IEditTemplateView, IImportColumnObserver, IReferenceDataListener, IViewHost2
{
	private readonly CsvDataTemplateController controller;

	[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
	public CsvDataTemplateEditor2(UserSession session, IPersistentObjectSet<CsvDataTemplateObject> templates)
	{
		// The controller must exist before DataContext is set, because GetViewModel just returns
		// this field.
		controller = new CsvDataTemplateController(this, session, templates);
		base.DataContext = GetViewModel();
	}

	public CsvDataTemplateController GetViewModel()
	{
		return controller;
	}

	Dispatcher IViewHost2.Dispatcher => base.Dispatcher;

	/// <summary>
	/// A refresh request from the controller closes the window rather than redrawing it.
	/// </summary>
	void IViewHost2.Refresh()
	{
		Close();
	}
}
public sealed class PositionTypeLabelFunction : IFunction
{
	[Serializable]
	private sealed class PositionTypeLabelSelectors
	{
		public static readonly PositionTypeLabelSelectors Instance = new PositionTypeLabelSelectors();

		public static Func<PositionType, string> LabelSelector;

		internal string SelectLabel(PositionType positionType)
		{
			return Evaluate(positionType);
		}
	}

	public static string Name => ResourceStrings.Lookup(-467526658);

	public static string Description => ResourceStrings.Lookup(-467526755);

	public static string[] ParameterNames => new string[1] { ResourceStrings.Lookup(-467526833) };

	public static Delegate CreateEvaluateDelegate(IBusinessModelState state)
	{
		// Every call after the first returns the same cached delegate instance.
		return PositionTypeLabelSelectors.LabelSelector ?? (PositionTypeLabelSelectors.LabelSelector = PositionTypeLabelSelectors.Instance.SelectLabel);
	}

	public static string Evaluate(PositionType positionType)
	{
		return EnumDisplayCache.GetDisplay(positionType).Display;
	}
}
