/*
 * Gives a display name for a Type from a fixed table that covers primitives, quote and time-series
 * types, enums, typed object IDs and business-model classes, and falls back to type.ToString() for
 * any other type. The static constructor fills the table once, and afterwards it is only read.
 */
using System;
using System.Collections.Generic;
using PortfolioManager.Core.Quote;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.TimeSeries;
using BT = PortfolioManager.BusinessModel;

public static class TypeNameMap {
	/// <summary>
	/// Keys are exact Type objects, so each closed generic is its own entry: TypeSafeObjectID of
	/// AccountObject and of MarketObject map separately, and the array of TradeGroupObject IDs has
	/// an entry apart from its element type.
	/// </summary>
	private static readonly Dictionary< Type, string> _typeStrings;
	////////////////////////////////////////////////////////////////////////////////////////////
	static TypeNameMap() {
		// The collection initializer calls Add, so a duplicate type here would make the static
		// constructor throw and leave the class unusable.
		_typeStrings = new System.Collections.Generic.Dictionary< System.Type, string> {
			{ typeof( bool), ResourceStrings.Lookup( -467442784) },
			{ typeof( decimal), ResourceStrings.Lookup( -467442313) },
			{ typeof( double), ResourceStrings.Lookup( -467533706) },
			{ typeof( float), ResourceStrings.Lookup( -467413600) },
			{ typeof( int), ResourceStrings.Lookup( -467533821) },
			{ typeof( long), ResourceStrings.Lookup( -467533795) },
			{ typeof( string), ResourceStrings.Lookup( -467444749) },
			{ typeof( DateTime), ResourceStrings.Lookup( -467433119) },
			{ typeof( TickerQuotesType), ResourceStrings.Lookup( -467533784) },
			{ typeof( QuoteFieldType), ResourceStrings.Lookup( -467533773) },
			{ typeof( IReadOnlyQuote), ResourceStrings.Lookup( -467519131) },
			{ typeof( QuoteTimeSeries), ResourceStrings.Lookup( -467533372) },
			{ typeof( ValueTimeSeries), ResourceStrings.Lookup( -467533330) },
			{ typeof( TradeExpenseType), ResourceStrings.Lookup( -467520326) },
			{ typeof( MarketType), ResourceStrings.Lookup( -467431749) },
			{ typeof( InstrumentType), ResourceStrings.Lookup( -467431876) },
			{ typeof( PositionType), ResourceStrings.Lookup( -467520794) },
			{ typeof( TradeTransactionType), ResourceStrings.Lookup( -467529553) },
			{ typeof( OpenShareTradeTransactionType), ResourceStrings.Lookup( -467520830) },
			{ typeof( InitialStopLossOrTargetType), ResourceStrings.Lookup( -467533328) },
			{ typeof( TickerKey), ResourceStrings.Lookup( -467529659) },
			{ typeof( TypeSafeObjectID< AccountObject>), ResourceStrings.Lookup( -467529643) },
			{ typeof( TypeSafeObjectID< StockTickerObject>), ResourceStrings.Lookup( -467533418) },
			{ typeof( TypeSafeObjectID< CurrencyPairTickerObject>), ResourceStrings.Lookup( -467533382) },
			{ typeof( TypeSafeObjectID< MarketObject>), ResourceStrings.Lookup( -467529654) },
			{ typeof( TypeSafeObjectID< TradeGroupObject>), ResourceStrings.Lookup( -467529627) },
			{ typeof( TypeSafeObjectID< TradeGroupObject>[]), ResourceStrings.Lookup( -467533503) },
			{ typeof( TypeSafeObjectID< TradeGroupUnionObject>), ResourceStrings.Lookup( -467533483) },
			{ typeof( TypeSafeObjectID< CurrencyObject>), ResourceStrings.Lookup( -467533443) },
			{ typeof( TypeSafeObjectID< AustralianDividendObject>), ResourceStrings.Lookup( -467533566) },
			{ typeof( TypeSafeObjectID< DividendObject>), ResourceStrings.Lookup( -467533527) },
			{ typeof( TypeSafeObjectID< TrustDistributionObject>), ResourceStrings.Lookup( -467533506) },
			{ typeof( BT.Account), ResourceStrings.Lookup( -467427368) },
			{ typeof( BT.TickerBase), ResourceStrings.Lookup( -467433451) },
			{ typeof( BT.StockTicker), ResourceStrings.Lookup( -467532092) },
			{ typeof( BT.CurrencyPairTicker), ResourceStrings.Lookup( -467532054) },
			{ typeof( BT.Market), ResourceStrings.Lookup( -467429710) },
			{ typeof( BT.TradeGroup), ResourceStrings.Lookup( -467532045) },
			{ typeof( BT.TradeGroupUnion), ResourceStrings.Lookup( -467532160) },
			{ typeof( BT.Currency), ResourceStrings.Lookup( -467532118) },
			{ typeof( BT.AustralianDividend), ResourceStrings.Lookup( -467532123) },
			{ typeof( BT.Dividend), ResourceStrings.Lookup( -467431019) },
			{ typeof( BT.TrustDistribution), ResourceStrings.Lookup( -467532222) }
		};
	}
	////////////////////////////////////////////////////////////////////////////////////////////
	public static string GetTypeName( Type type) {
		string result;
		// Lookup is by exact type only, so a subclass of BT.TickerBase that is not listed gets the
		// fallback instead of TickerBase's name. A null type throws ArgumentNullException from the
		// dictionary.
		if ( _typeStrings.TryGetValue( type, out result)) { return result; }
		// The fallback is the type's full name: typeof(short) gives "System.Int16", and closed
		// generics include their type arguments.
		return type.ToString();
	}
	////////////////////////////////////////////////////////////////////////////////////////////
}
