/*
 * Builds LINQ expression-tree predicates over open-trade records and closed-trade quantity
 * records. Each helper takes an existing predicate and returns a new one. The trade group helper
 * returns the caller's predicate unchanged when it has no trade group filter; every other helper
 * joins a new condition to the caller's predicate with ExpressionExtensions.And. Conditions are
 * assembled by hand from Expression factory calls and property getters looked up by reflection.
 * The filters cover instrument type (a runtime subtype test), position type, ticker Oid, trade
 * group membership, and whether the initial stop loss type or target type is zero. Because each
 * result is another predicate of the same shape, callers can chain the helpers by passing one
 * helper's output into the next, and the helpers share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using PortfolioManager;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Resources.Languages;

public sealed partial class OpenTradeQueries : DataSourceBase
{
    #region TradeGroup Queonyenabler - Local use only, don't use elsewhere

    /// <summary>
    /// Scopes a closed-quantity predicate to trade groups. It walks from a closed quantity to its
    /// open quantity, then to that quantity's open trade, then to the trade's TradeGroupObjects. It
    /// then requires at least one group there to satisfy the caller's group predicate. A null group
    /// predicate leaves the query untouched.
    /// </summary>
    private static Expression<Func<CloseTradeQuantityObject, bool>> AndWithTradeGroupFilter(Expression<Func<CloseTradeQuantityObject, bool>> queryExpression,
        Expression<Func<TradeGroupObject, bool>> tradeGroupQueryExpression)
    {
        // OK, we have to do this magic, because the tradegroup queries are associated with individual
        // TradeBase objects. So to be able to specify a tradegroup for a set of queries, the easiest way is
        // to apply that tradegroup query to any trade query expression that is passed through.

        // select
        if (tradeGroupQueryExpression != null)
        {
            // Generates:
            // p => p.OpenTradeQuantityObject.OpenTradeBaseObject.TradeGroupObjects.Any(y)

            var pTradeGroupObjectParameter = Expression.Parameter(typeof(Func<TradeGroupObject, bool>), "y");

            // The single parameter that the finished predicate exposes. Every property access in
            // the built tree hangs off this parameter.
            var closeTradeQuantityObjectParameter = Expression.Parameter(typeof(CloseTradeQuantityObject), "p");

            // The getters are found by their compiled names ("get_X"). A renamed property
            // therefore makes GetMethod return null, and the failure only appears when the tree is
            // built.
            var tradeTradeGroupObjectsPropertyExpression = Expression.Property(Expression.Property(Expression.Property(closeTradeQuantityObjectParameter,
                typeof(CloseTradeQuantityObject).GetMethod("get_OpenTradeQuantityObject")),
                typeof(OpenTradeQuantityObject).GetMethod("get_OpenTradeBaseObject")),
                typeof(OpenTradeBaseObject).GetMethod("get_TradeGroupObjects"));

            // Selects Enumerable.Any<TSource>(IEnumerable<TSource>, Func<TSource, bool>) by its
            // exact generic signature, which rules out the one-argument Any. Single throws if no
            // overload or more than one overload matches. The chosen overload is then closed over
            // TradeGroupObject.
            var getAnyTradeGroupObjectMethod = typeof(Enumerable).GetMethods().Single(m => m.Name == "Any"
                              && m.IsGenericMethodDefinition
                              && m.IsStatic
                              && m.GetGenericArguments().Length == 1
                              && m.GetParameters().Length == 2
                              && m.ReturnType == typeof(bool)
                              && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], typeof(bool)) })).MakeGenericMethod(typeof(TradeGroupObject));

            // Builds (y, p) =>
            // Any(p.OpenTradeQuantityObject.OpenTradeBaseObject.TradeGroupObjects, y). The order
            // of the parameter array matters, because y must be Parameters[0] for the substitution
            // on the next step.
            var tradeGroupQueryExpressionWithTradeParameter = Expression.Lambda<Func<Func<TradeGroupObject, bool>, CloseTradeQuantityObject, bool>>(Expression.Call(null, getAnyTradeGroupObjectMethod,
                tradeTradeGroupObjectsPropertyExpression, pTradeGroupObjectParameter), new[] { pTradeGroupObjectParameter, closeTradeQuantityObjectParameter });

            // ReplaceParameter is given the two-parameter lambda, its first parameter y, and the
            // caller's trade group expression. It is typed to return a predicate over
            // CloseTradeQuantityObject alone, so the group condition is inlined rather than passed
            // as a delegate.
            var newExpression = ExpressionExtensions.ReplaceParameter<Func<Func<TradeGroupObject, bool>, CloseTradeQuantityObject, bool>, Func<CloseTradeQuantityObject, bool>>(
                tradeGroupQueryExpressionWithTradeParameter, tradeGroupQueryExpressionWithTradeParameter.Parameters[0], tradeGroupQueryExpression);

            // recombine
            if (queryExpression != null)
            {
                // Both predicates are present, so a record must match the base query and also
                // belong to a matching group.
                return ExpressionExtensions.And(queryExpression, newExpression);
            }

            // No base query was supplied, so the trade group condition becomes the whole filter.
            return newExpression;
        }

        // No trade group filter was supplied, so the input is returned unchanged, even when it is
        // null.
        return queryExpression;
    }

    /// <summary>
    /// Restricts open trades to a single instrument by testing the runtime subtype of the trade.
    /// For example, Futures builds p =&gt; p is OpenFuturesTradeObject. The condition is then
    /// joined to the incoming query with And.
    /// </summary>
    private static Expression<Func<OpenTradeBaseObject, bool>> FilterOpenTradesByInstrumentType(Expression<Func<OpenTradeBaseObject, bool>> queryExpression,
        InstrumentType instrumentType)
    {
        // Declared without an initializer. Each case either assigns it or throws, which satisfies
        // definite assignment before the And call.
        Expression<Func<OpenTradeBaseObject, bool>> newQueryExpression;

        switch (instrumentType)
        {
            case InstrumentType.Forex:
                {
                    // Every case creates its own parameter, because the lambda body must reference
                    // the same ParameterExpression instance that the lambda declares.
                    var parameter = System.Linq.Expressions.Expression.Parameter(typeof(OpenTradeBaseObject), "p");
                    newQueryExpression = System.Linq.Expressions.Expression.Lambda<Func<OpenTradeBaseObject, bool>>(System.Linq.Expressions.Expression.TypeIs(parameter, typeof(OpenForexTradeObject)), parameter);
                    break;
                }
            case InstrumentType.Futures:
                {
                    var parameter = System.Linq.Expressions.Expression.Parameter(typeof(OpenTradeBaseObject), "p");
                    newQueryExpression = System.Linq.Expressions.Expression.Lambda<Func<OpenTradeBaseObject, bool>>(System.Linq.Expressions.Expression.TypeIs(parameter, typeof(OpenFuturesTradeObject)), parameter);
                    break;
                }
            case InstrumentType.Share:
                {
                    var parameter = System.Linq.Expressions.Expression.Parameter(typeof(OpenTradeBaseObject), "p");
                    newQueryExpression = System.Linq.Expressions.Expression.Lambda<Func<OpenTradeBaseObject, bool>>(System.Linq.Expressions.Expression.TypeIs(parameter, typeof(OpenShareTradeObject)), parameter);
                    break;
                }
            case InstrumentType.ShareMargin:
                {
                    var parameter = System.Linq.Expressions.Expression.Parameter(typeof(OpenTradeBaseObject), "p");
                    newQueryExpression = System.Linq.Expressions.Expression.Lambda<Func<OpenTradeBaseObject, bool>>(System.Linq.Expressions.Expression.TypeIs(parameter, typeof(OpenShareMarginTradeObject)), parameter);
                    break;
                }
            default:
                {
                    // Any InstrumentType value without a case throws instead of returning the
                    // query unfiltered. A new enum member therefore needs a case both here and in
                    // the closed-trade version.
                    throw new InvalidEnumException(instrumentType, Strings.StatisticsBuilder_GetTradeObjectBaseQueryByInstrumentType_Error_);
                }
        }

        // recombine
        return ExpressionExtensions.And(queryExpression, newQueryExpression);
    }
    #endregion TradeGroup Queonyenabler - Local use only, don't use elsewhere

    #region Open Trade Queonyenablers - Local use only, don't use elsewhere

    /// <summary>
    /// Keeps open trades whose PositionType equals the given value. The comparison is made on the
    /// enum's integer value.
    /// </summary>
    private static Expression<Func<OpenTradeBaseObject, bool>> FilterOpenTradesByPositionType(Expression<Func<OpenTradeBaseObject, bool>> queryExpression, PositionType positionType)
    {
        var parameter = System.Linq.Expressions.Expression.Parameter(typeof(OpenTradeBaseObject), "p");

        // Both the property and the constant are converted to int, so Equal compares plain
        // integers. For example, the given positionType becomes a constant, and the test reads
        // (int)p.PositionType == (int)positionType.
        var newQueryExpression = System.Linq.Expressions.Expression.Lambda<Func<OpenTradeBaseObject, bool>>(System.Linq.Expressions.Expression.Equal(
                  System.Linq.Expressions.Expression.Convert(System.Linq.Expressions.Expression.Property(parameter, typeof(OpenTradeBaseObject).GetMethod("get_PositionType")), typeof(int)),
                  System.Linq.Expressions.Expression.Convert(System.Linq.Expressions.Expression.Constant(positionType), typeof(int))), parameter);

        return ExpressionExtensions.And(queryExpression, newQueryExpression);
    }


    /// <summary>
    /// Keeps open trades whose ticker has the same Oid as the given key: p.TickerBaseObject.Oid ==
    /// key.Oid.
    /// </summary>
    private static Expression<Func<OpenTradeBaseObject, bool>> FilterOpenTradesByTicker(Expression<Func<OpenTradeBaseObject, bool>> queryExpression, TickerKey tMDBCompositeKey)
    {
        var parameter = System.Linq.Expressions.Expression.Parameter(typeof(OpenTradeBaseObject), "p");

        // The key is embedded as a constant, and its Oid is read inside the tree rather than
        // beforehand. The Oid read therefore happens when the predicate is evaluated or
        // translated.
        var newQueryExpression = System.Linq.Expressions.Expression.Lambda<Func<OpenTradeBaseObject, bool>>(System.Linq.Expressions.Expression.Equal(
                 System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Property(parameter, typeof(OpenTradeBaseObject).GetMethod("get_TickerBaseObject")), typeof(LightModelObjectBase).GetMethod("get_Oid")),
                 System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Constant(tMDBCompositeKey), typeof(TickerKey).GetMethod("get_Oid"))), parameter);

        return ExpressionExtensions.And(queryExpression, newQueryExpression);
    }

    /// <summary>
    /// Splits open trades on the InitialStopLossType of their CurrentOpenTradeQuantityObject. When
    /// hasInitialStopLoss is true, the integer value must be non-zero; when it is false, the value
    /// must be exactly 0.
    /// </summary>
    private static Expression<Func<OpenTradeBaseObject, bool>> FilterOpenTradesByInitialStopLossSet(Expression<Func<OpenTradeBaseObject, bool>> queryExpression,
        bool hasInitialStopLoss)
    {
        var param = System.Linq.Expressions.Expression.Parameter(typeof(OpenTradeBaseObject), "p");

        if (hasInitialStopLoss)
        {
            // The enum is converted to int so that it can be compared with the int constant 0. Any
            // non-zero member counts as "set".
            var newQueryExpression = System.Linq.Expressions.Expression.Lambda<Func<OpenTradeBaseObject, bool>>(System.Linq.Expressions.Expression.NotEqual(
                System.Linq.Expressions.Expression.Convert(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Property(param, typeof(OpenTradeBaseObject).GetMethod("get_CurrentOpenTradeQuantityObject")), typeof(OpenTradeQuantityObject).GetMethod("get_InitialStopLossType")), typeof(int)), System.Linq.Expressions.Expression.Constant(0)), param);

            return ExpressionExtensions.And(queryExpression, newQueryExpression);
        }
        else
        {
            // Mirror of the true branch, using Equal instead of NotEqual. Only the zero member of
            // the enum passes.
            var newQueryExpression = System.Linq.Expressions.Expression.Lambda<Func<OpenTradeBaseObject, bool>>(System.Linq.Expressions.Expression.Equal(
                System.Linq.Expressions.Expression.Convert(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Property(param, typeof(OpenTradeBaseObject).GetMethod("get_CurrentOpenTradeQuantityObject")), typeof(OpenTradeQuantityObject).GetMethod("get_InitialStopLossType")), typeof(int)), System.Linq.Expressions.Expression.Constant(0)), param);

            return ExpressionExtensions.And(queryExpression, newQueryExpression);
        }
    }

    /// <summary>
    /// Same zero versus non-zero split as the stop-loss filter, but applied to TargetType on the
    /// trade's current open quantity.
    /// </summary>
    private static Expression<Func<OpenTradeBaseObject, bool>> FilterOpenTradesByTargetTypeSet(Expression<Func<OpenTradeBaseObject, bool>> queryExpression,
        bool hasTarget)
    {
        var param = System.Linq.Expressions.Expression.Parameter(typeof(OpenTradeBaseObject), "p");

        if (hasTarget)
        {
            // Passes when TargetType converted to int is not 0, that is, when any non-zero target
            // type has been recorded.
            var newQueryExpression = System.Linq.Expressions.Expression.Lambda<Func<OpenTradeBaseObject, bool>>(System.Linq.Expressions.Expression.NotEqual(
                System.Linq.Expressions.Expression.Convert(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Property(param, typeof(OpenTradeBaseObject).GetMethod("get_CurrentOpenTradeQuantityObject")), typeof(OpenTradeQuantityObject).GetMethod("get_TargetType")), typeof(int)), System.Linq.Expressions.Expression.Constant(0)), param);

            return ExpressionExtensions.And(queryExpression, newQueryExpression);
        }
        else
        {
            // Passes only when TargetType converted to int equals 0.
            var newQueryExpression = System.Linq.Expressions.Expression.Lambda<Func<OpenTradeBaseObject, bool>>(System.Linq.Expressions.Expression.Equal(
                System.Linq.Expressions.Expression.Convert(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Property(param, typeof(OpenTradeBaseObject).GetMethod("get_CurrentOpenTradeQuantityObject")), typeof(OpenTradeQuantityObject).GetMethod("get_TargetType")), typeof(int)), System.Linq.Expressions.Expression.Constant(0)), param);

            return ExpressionExtensions.And(queryExpression, newQueryExpression);
        }
    }

    #endregion

    #region Close Trade Queonyenablers - Local use only, don't use elsewhere

    /// <summary>
    /// The closed-trade counterpart of the open instrument filter. The subtype test is applied to
    /// p.CloseTradeBaseObject, not to the quantity record itself. For example, Share builds p =&gt;
    /// p.CloseTradeBaseObject is CloseShareTradeObject.
    /// </summary>
    private static Expression<Func<CloseTradeQuantityObject, bool>> FilterClosedTradesByInstrumentType(Expression<Func<CloseTradeQuantityObject, bool>> queryExpression,
        InstrumentType instrumentType)
    {
        // Assigned in every non-throwing case before it is used in the recombine step.
        Expression<Func<CloseTradeQuantityObject, bool>> newQueryExpression;

        switch (instrumentType)
        {
            case InstrumentType.Forex:
                {
                    var parameter = System.Linq.Expressions.Expression.Parameter(typeof(CloseTradeQuantityObject), "p");
                    // Each case builds its own parameter and uses it both in the property access
                    // and in the lambda declaration. Reusing one parameter across cases would not
                    // change the result, but mixing parameters from different cases would leave
                    // the body unbound.
                    newQueryExpression = System.Linq.Expressions.Expression.Lambda<Func<CloseTradeQuantityObject, bool>>(System.Linq.Expressions.Expression.TypeIs(System.Linq.Expressions.Expression.Property(parameter, typeof(CloseTradeQuantityObject).GetMethod("get_CloseTradeBaseObject")), typeof(CloseForexTradeObject)), parameter);
                    break;
                }
            case InstrumentType.Futures:
                {
                    var parameter = System.Linq.Expressions.Expression.Parameter(typeof(CloseTradeQuantityObject), "p");
                    newQueryExpression = System.Linq.Expressions.Expression.Lambda<Func<CloseTradeQuantityObject, bool>>(System.Linq.Expressions.Expression.TypeIs(System.Linq.Expressions.Expression.Property(parameter, typeof(CloseTradeQuantityObject).GetMethod("get_CloseTradeBaseObject")), typeof(CloseFuturesTradeObject)), parameter);
                    break;
                }
            case InstrumentType.Share:
                {
                    var parameter = System.Linq.Expressions.Expression.Parameter(typeof(CloseTradeQuantityObject), "p");
                    newQueryExpression = System.Linq.Expressions.Expression.Lambda<Func<CloseTradeQuantityObject, bool>>(System.Linq.Expressions.Expression.TypeIs(System.Linq.Expressions.Expression.Property(parameter, typeof(CloseTradeQuantityObject).GetMethod("get_CloseTradeBaseObject")), typeof(CloseShareTradeObject)), parameter);
                    break;
                }
            case InstrumentType.ShareMargin:
            {
                var parameter = System.Linq.Expressions.Expression.Parameter(typeof(CloseTradeQuantityObject), "p");
                newQueryExpression = System.Linq.Expressions.Expression.Lambda<Func<CloseTradeQuantityObject, bool>>(System.Linq.Expressions.Expression.TypeIs(System.Linq.Expressions.Expression.Property(parameter, typeof(CloseTradeQuantityObject).GetMethod("get_CloseTradeBaseObject")), typeof(CloseShareMarginTradeObject)), parameter);
                break;
            }
            default:
                {
                    // Throws for unhandled instrument types with the same localized message as the
                    // open-trade filter, so no unfiltered query slips through.
                    throw new InvalidEnumException(instrumentType, Strings.StatisticsBuilder_GetTradeObjectBaseQueryByInstrumentType_Error_);
                }
        }

      
        // recombine
        return ExpressionExtensions.And(queryExpression, newQueryExpression);
    }


    /// <summary>
    /// Filters closed quantities on the InitialStopLossType of the open quantity they close,
    /// reached through OpenTradeQuantityObject. It uses the same zero versus non-zero rule as the
    /// open-trade stop-loss filter.
    /// </summary>
    private static Expression<Func<CloseTradeQuantityObject, bool>> FilterClosedTradesByInitialStopLossSet(
        Expression<Func<CloseTradeQuantityObject, bool>> queryExpression,
        bool hasInitialStopLoss)
    {
        // One parameter is shared by both branches, because only one branch's lambda is ever built
        // per call.
        var param = System.Linq.Expressions.Expression.Parameter(typeof(CloseTradeQuantityObject), "p");

        if (hasInitialStopLoss)
        {
            // True branch: the linked open quantity's stop-loss type, converted to int, must
            // differ from 0.
            var newQueryExpression = System.Linq.Expressions.Expression.Lambda<Func<CloseTradeQuantityObject, bool>>(System.Linq.Expressions.Expression.NotEqual(
                System.Linq.Expressions.Expression.Convert(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Property(param, typeof(CloseTradeQuantityObject).GetMethod("get_OpenTradeQuantityObject")), typeof(OpenTradeQuantityObject).GetMethod("get_InitialStopLossType")), typeof(int)), System.Linq.Expressions.Expression.Constant(0)), param);

            return ExpressionExtensions.And(queryExpression, newQueryExpression);
        }
        else
        {
            // False branch: only closed quantities whose linked open quantity has stop-loss type 0
            // are kept.
            var newQueryExpression = System.Linq.Expressions.Expression.Lambda<Func<CloseTradeQuantityObject, bool>>(System.Linq.Expressions.Expression.Equal(
                System.Linq.Expressions.Expression.Convert(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Property(param, typeof(CloseTradeQuantityObject).GetMethod("get_OpenTradeQuantityObject")), typeof(OpenTradeQuantityObject).GetMethod("get_InitialStopLossType")), typeof(int)), System.Linq.Expressions.Expression.Constant(0)), param);

            return ExpressionExtensions.And(queryExpression, newQueryExpression);
        }
    }

    #endregion
}
