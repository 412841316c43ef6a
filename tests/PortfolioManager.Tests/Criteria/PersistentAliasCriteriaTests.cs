using System;
using System.Collections.Generic;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using Xunit;

namespace PortfolioManager.Tests.Criteria
{
    /// <summary>
    /// The criteria texts of the model's PersistentAlias attributes (copied verbatim from
    /// src/PortfolioManager/DatabaseModel) evaluated against plain objects with the same members.
    /// </summary>
    public class PersistentAliasCriteriaTests
    {
        public class Trade
        {
            public bool IsPending { get; set; }
            public DateTime TransactionDateTime { get; set; }
            public Trade IncomeBaseObject { get; set; }
            public List<Lot> OpenTradeQuantityObjects { get; } = new List<Lot>();
        }

        public class OpenShareTradeObject : Trade
        {
        }

        public class Lot
        {
            public int Order { get; set; }
            public decimal Quantity { get; set; }
            public Trade OpenTradeBaseObject { get; set; }
            public Trade CloseTradeBaseObject { get; set; }
            public List<Lot> CloseTradeQuantityObjects { get; } = new List<Lot>();

            // Aliases nest: SoldStatus reads these, which evaluate their own alias texts.
            public decimal QuantitySold => Convert.ToDecimal(Eval("CloseTradeQuantityObjects[CloseTradeBaseObject.IsPending = false].Sum(Quantity)", this));
            public decimal QuantitySoldWithPendingIncluded => Convert.ToDecimal(Eval("CloseTradeQuantityObjects.Sum(Quantity)", this));
        }

        public class User
        {
            public long Oid { get; set; }
        }

        public class Formula
        {
            public List<User> DefaultShareInstrumentFormulaUserObjects { get; } = new List<User>();
            public List<User> DefaultShareMarginInstrumentFormulaUserObjects { get; } = new List<User>();
            public List<User> DefaultFuturesInstrumentFormulaUserObjects { get; } = new List<User>();
            public List<User> DefaultForexInstrumentFormulaUserObjects { get; } = new List<User>();
        }

        private sealed class UserFunction : ICustomFunctionOperator
        {
            public string Name => "CurrentUserObjectId";
            public Type ResultType(params Type[] operands) => typeof(long);
            public object Evaluate(params object[] operands) => 7L;
        }

        private static object Eval(string alias, object target)
        {
            return new ExpressionEvaluator(EvaluatorContextDescriptor.Default, CriteriaOperator.Parse(alias), false, new ICustomFunctionOperator[] { new UserFunction() }).Evaluate(target);
        }

        [Fact]
        public void SoldStatusFollowsTheSettledAndPendingCloseQuantities()
        {
            const string soldStatus = "Iif(Quantity = QuantitySoldWithPendingIncluded, Iif(QuantitySoldWithPendingIncluded = QuantitySold, 1, 2), 0)";
            var open = new Lot { Quantity = 10m };
            open.CloseTradeQuantityObjects.Add(new Lot { Quantity = 6m, CloseTradeBaseObject = new Trade() });
            Assert.Equal(0, Eval(soldStatus, open));

            open.CloseTradeQuantityObjects.Add(new Lot { Quantity = 4m, CloseTradeBaseObject = new Trade { IsPending = true } });
            Assert.Equal(6m, open.QuantitySold);
            Assert.Equal(2, Eval(soldStatus, open));

            open.CloseTradeQuantityObjects[1].CloseTradeBaseObject.IsPending = false;
            Assert.Equal(1, Eval(soldStatus, open));
            Assert.Equal(4m, Eval("Quantity - QuantitySold + 4", open));
        }

        [Fact]
        public void ParentReferencePicksTheQuantityWithTheLargestOrderAndNullWhenEmpty()
        {
            const string current = "OpenTradeQuantityObjects[Order=^.OpenTradeQuantityObjects.Max(Order)].Single()";
            var trade = new Trade();
            Assert.Null(Eval(current, trade));

            var second = new Lot { Order = 2 };
            trade.OpenTradeQuantityObjects.AddRange(new[] { new Lot { Order = 1 }, second, new Lot { Order = 0 } });
            Assert.Same(second, Eval(current, trade));

            trade.OpenTradeQuantityObjects.Add(new Lot { Order = 2 });
            Assert.Throws<InvalidOperationException>(() => Eval(current, trade));
        }

        [Fact]
        public void UpcastReadsTheMemberOnlyOnTheNamedClass()
        {
            const string isIncomePending = "Iif(not(<OpenShareTradeObject>IncomeBaseObject is null), <OpenShareTradeObject>IncomeBaseObject.IsPending, false)";
            Assert.Equal(false, Eval(isIncomePending, new Trade { IncomeBaseObject = new Trade { IsPending = true } }));
            Assert.Equal(true, Eval(isIncomePending, new OpenShareTradeObject { IncomeBaseObject = new Trade { IsPending = true } }));
            Assert.Equal(false, Eval(isIncomePending, new OpenShareTradeObject()));
        }

        [Fact]
        public void CustomFunctionInMultiLineAliasFindsTheCurrentUser()
        {
            const string isDefault = "(DefaultShareInstrumentFormulaUserObjects[Oid = CurrentUserObjectId()].Single() is not null) or \r\n            (DefaultShareMarginInstrumentFormulaUserObjects[Oid = CurrentUserObjectId()].Single() is not null) or\r\n            (DefaultFuturesInstrumentFormulaUserObjects[Oid = CurrentUserObjectId()].Single() is not null) or \r\n            (DefaultForexInstrumentFormulaUserObjects[Oid = CurrentUserObjectId()].Single() is not null)";
            var formula = new Formula();
            formula.DefaultShareInstrumentFormulaUserObjects.Add(new User { Oid = 3 });
            Assert.Equal(false, Eval(isDefault, formula));

            formula.DefaultForexInstrumentFormulaUserObjects.Add(new User { Oid = 7 });
            Assert.Equal(true, Eval(isDefault, formula));
        }

        public class Node
        {
            public long Oid { get; set; }
            public Node OpenTradeBaseObject { get; set; }
            public Node PositionGroupObject { get; set; }
            public Node TradeGroupUnionObject { get; set; }
            public List<Node> TradeGroupUnionObjects_TradeGroupObjects { get; } = new List<Node>();
            public List<Node> TradeGroupObject_HasPositionGroupObjects { get; } = new List<Node>();
        }

        [Fact]
        public void UnionFilterBindsTheParameterAndReadsThePathAfterTheNestedFilter()
        {
            // TradeGroupUnionObject.OpenTradeBaseObjects, with '?' bound to the union.
            var union = new Node();
            var link = new Node { PositionGroupObject = new Node { TradeGroupUnionObject = new Node() } };
            var group = new Node { OpenTradeBaseObject = new Node { Oid = 5 } };
            group.TradeGroupObject_HasPositionGroupObjects.Add(link);
            var trade = new Node();
            trade.TradeGroupUnionObjects_TradeGroupObjects.Add(group);
            var evaluator = new ExpressionEvaluator(CriteriaOperator.Parse("TradeGroupUnionObjects_TradeGroupObjects[TradeGroupObject_HasPositionGroupObjects[PositionGroupObject.TradeGroupUnionObject = ?]].OpenTradeBaseObject.Oid Is Not Null", union));
            Assert.False(evaluator.Fit(trade));

            link.PositionGroupObject.TradeGroupUnionObject = union;
            Assert.True(evaluator.Fit(trade));
        }

        [Fact]
        public void MalformedTextAndUnknownFunctionAreReported()
        {
            var error = Assert.Throws<CriteriaParserException>(() => CriteriaOperator.Parse("CloseTradeQuantityObjects[IsPending = false.Sum(Quantity)"));
            Assert.Equal(43, error.Position);
            Assert.Throws<InvalidOperationException>(() => new ExpressionEvaluator(CriteriaOperator.Parse("Order = NoSuchFunction()")).Evaluate(new Lot()));
        }
    }
}
