/*
 * Checks a testing data set before it is saved. The set's own rules run first for the Save action,
 * and only when they pass are its domain key, its name's uniqueness and each of its child testing
 * values checked. Each child is matched on its exact runtime type and handed to the rules type
 * paired with that type, also under the Save action. Errors are filed against a display name built
 * from the set's name, and a child whose type has no branch makes the constructor throw.
 */
using System;
using System.Linq;
using PortfolioManager.DatabaseModel.Formula;

namespace PortfolioManager.Validation.Validator.DatabaseModel.Formula
{
    public sealed class TestingDataSetObjectValidator : ValidatorBase
    {
        /// <summary>
        /// All work happens in the constructor, so the errors are already recorded once the object
        /// exists. Passing false for checkForUniqueness skips only the duplicate-name query.
        /// </summary>
        public TestingDataSetObjectValidator( TestingDataSetObject testingDataSetObject, bool checkForUniqueness )
        {
            // A null, empty or whitespace name gives the fixed label for a new set, so messages
            // still have a readable owner; a set named Alpha is reported as Testing Data Set
            // Alpha.
            string objectName = string.IsNullOrWhiteSpace( testingDataSetObject.Name ) ? "New Testing Data Set" : string.Format( "Testing Data Set {0}", testingDataSetObject.Name );

            // When the set's own rules fail, every later check is skipped, so those checks only
            // ever see a set that passed its basic rules.
            if ( !ValidateObject<TestingDataSetObject, TestingDataSetValidator>( objectName, testingDataSetObject, new[] { TransactionAction.Save } ) )
                return;

            // The key must be present in the dictionary of domains returned by the current
            // catalog. A missing key adds an error, but validation carries on to the remaining
            // checks.
            if ( !DomainCatalog.Current().GetDomainsById().ContainsKey( testingDataSetObject.DomainKey ) )
                AddError( objectName, "DomainKey must be specified." );

            // The query is given the unit of work, the user object and the name, and any result
            // other than this object counts as a clash. Re-saving an existing set whose query
            // finds only itself passes, while a second set among the results fails.
            if ( checkForUniqueness && TestingDataSetProvider.QueryDataSets( testingDataSetObject.UnitOfWork, true, testingDataSetObject.UserObject, testingDataSetObject.Name ).Any( testingDataSetObject2 => testingDataSetObject2 != testingDataSetObject ) )
                AddError( objectName, "Testing Data Set name is not unique." );

            // The return values of the child ValidateObject calls are not checked, so a failing
            // child does not stop the loop and one pass can collect errors from every child.
            foreach ( TestingValueBaseObject testingValueBaseObject in testingDataSetObject.TestingValueBaseObjects )
            {
                // The comparisons below test type equality, not is-checks. An instance of a class
                // derived from one of these types therefore matches no branch and reaches the
                // exception at the end.
                Type testingValueBaseObjectType = testingValueBaseObject.GetType();

                if ( typeof( IntegerTestingValueObject ) == testingValueBaseObjectType )
                {
                    IntegerTestingValueObject integerTestingValueObject = (IntegerTestingValueObject)testingValueBaseObject;

                    // Child errors are filed under the child's own Name rather than the set's
                    // display name.
                    ValidateObject<IntegerTestingValueObject, IntegerTestingValueRules>( integerTestingValueObject.Name, integerTestingValueObject, new[] { TransactionAction.Save } );
                }
                else if ( typeof( DoubleTestingValueObject ) == testingValueBaseObjectType )
                {
                    DoubleTestingValueObject doubleTestingValueObject = (DoubleTestingValueObject)testingValueBaseObject;

                    ValidateObject<DoubleTestingValueObject, DoubleTestingValueRules>( doubleTestingValueObject.Name, doubleTestingValueObject, new[] { TransactionAction.Save } );
                }
                else if ( typeof( DecimalTestingValueObject ) == testingValueBaseObjectType )
                {
                    DecimalTestingValueObject decimalTestingValueObject = (DecimalTestingValueObject)testingValueBaseObject;

                    ValidateObject<DecimalTestingValueObject, DecimalTestingValueRules>( decimalTestingValueObject.Name, decimalTestingValueObject, new[] { TransactionAction.Save } );
                }
                else if ( typeof( StringTestingValueObject ) == testingValueBaseObjectType )
                {
                    StringTestingValueObject stringTestingValueObject = (StringTestingValueObject)testingValueBaseObject;

                    ValidateObject<StringTestingValueObject, StringTestingValueRules>( stringTestingValueObject.Name, stringTestingValueObject, new[] { TransactionAction.Save } );
                }
                else if ( typeof( BoolTestingValueObject ) == testingValueBaseObjectType )
                {
                    BoolTestingValueObject boolTestingValueObject = (BoolTestingValueObject)testingValueBaseObject;

                    ValidateObject<BoolTestingValueObject, BoolTestingValueRules>( boolTestingValueObject.Name, boolTestingValueObject, new[] { TransactionAction.Save } );
                }
                else if ( typeof( DateTimeTestingValueObject ) == testingValueBaseObjectType )
                {
                    DateTimeTestingValueObject dateTimeTestingValueObject = (DateTimeTestingValueObject)testingValueBaseObject;

                    ValidateObject<DateTimeTestingValueObject, DateTimeTestingValidator>( dateTimeTestingValueObject.Name, dateTimeTestingValueObject, new[] { TransactionAction.Save } );
                }
                else if ( typeof( EnumTestingValueObject ) == testingValueBaseObjectType )
                {
                    EnumTestingValueObject enumTestingValueObject = (EnumTestingValueObject)testingValueBaseObject;

                    ValidateObject<EnumTestingValueObject, EnumTestingValueRules>( enumTestingValueObject.Name, enumTestingValueObject, new[] { TransactionAction.Save } );
                }
                else if ( typeof( MarketTestingValueObject ) == testingValueBaseObjectType )
                {
                    MarketTestingValueObject marketTestingValueObject = (MarketTestingValueObject)testingValueBaseObject;

                    ValidateObject<MarketTestingValueObject, MarketTestingValidator>( marketTestingValueObject.Name, marketTestingValueObject, new[] { TransactionAction.Save } );
                }
                else if ( typeof( TickerTestingValueObject ) == testingValueBaseObjectType )
                {
                    TickerTestingValueObject tickerTestingValueObject = (TickerTestingValueObject)testingValueBaseObject;

                    ValidateObject<TickerTestingValueObject, TickerTestingValueValidator>( tickerTestingValueObject.Name, tickerTestingValueObject, new[] { TransactionAction.Save } );
                }
                else if ( typeof( AccountTestingValueObject ) == testingValueBaseObjectType )
                {
                    AccountTestingValueObject accountTestingValueObject = (AccountTestingValueObject)testingValueBaseObject;

                    ValidateObject<AccountTestingValueObject, AccountTestingValueObjectValidator>( accountTestingValueObject.Name, accountTestingValueObject, new[] { TransactionAction.Save } );
                }
                else if ( typeof( TradeGroupTestingValueObject ) == testingValueBaseObjectType )
                {
                    TradeGroupTestingValueObject tradeGroupTestingValueObject = (TradeGroupTestingValueObject)testingValueBaseObject;

                    ValidateObject<TradeGroupTestingValueObject, TradeGroupTestingValueRules>( tradeGroupTestingValueObject.Name, tradeGroupTestingValueObject, new[] { TransactionAction.Save } );
                }
                else if ( typeof( TradeGroupsTestingValueObject ) == testingValueBaseObjectType )
                {
                    TradeGroupsTestingValueObject tradeGroupsTestingValueObject = (TradeGroupsTestingValueObject)testingValueBaseObject;

                    ValidateObject<TradeGroupsTestingValueObject, TradeGroupsTestingValueRules>( tradeGroupsTestingValueObject.Name, tradeGroupsTestingValueObject, new[] { TransactionAction.Save } );
                }
                else if ( typeof( CurrencyTestingValueObject ) == testingValueBaseObjectType )
                {
                    CurrencyTestingValueObject currencyTestingValueObject = (CurrencyTestingValueObject)testingValueBaseObject;

                    ValidateObject<CurrencyTestingValueObject, CurrencyTestingValueValidator>( currencyTestingValueObject.Name, currencyTestingValueObject, new[] { TransactionAction.Save } );
                }
                else if ( typeof( WatchListTestingValueObject ) == testingValueBaseObjectType )
                {
                    WatchListTestingValueObject watchListTestingValueObject = (WatchListTestingValueObject)testingValueBaseObject;

                    ValidateObject<WatchListTestingValueObject, WatchListTestingValueRules>( watchListTestingValueObject.Name, watchListTestingValueObject, new[] { TransactionAction.Save } );
                }
                else
                    throw new Exception( string.Format( "Cannot validate a {0} child object of type {1}.", nameof( TestingValueBaseObject ), testingValueBaseObjectType ) );
            }
        }
    }
}
