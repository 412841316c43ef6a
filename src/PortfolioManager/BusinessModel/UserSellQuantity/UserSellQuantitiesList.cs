/*
 * Builds a filterable list of per-lot sell quantities for closing a trade and keeps running totals
 * over it. A constructor first loads the entries, either from an existing close trade or from an
 * open trade, and only then sets up cached sums of QuantityToSell, Quantity and QuantitySold. Each
 * cached sum is reset when the matching property changes on the items, and the dependency tree
 * raises notifications for the totals built from those sums. Setting TotalQuantityToSell spreads a
 * requested quantity over the entries, in an order chosen by the assignment strategy and the
 * position type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;

namespace PortfolioManager.BusinessModel.UserSellQuantity
{
    public class UserSellQuantitiesList : FilterableBusinessModelList<UserSellQuantityBase>

    {
        /// <summary>
        /// Picks the order in which the TotalQuantityToSell setter fills entries; it is fixed at
        /// construction.
        /// </summary>
        private readonly CloseTradeAssignmentStrategyType _closeTradeAssignmentStrategyType;
        /// <summary>
        /// Read once from the trade and used only by Sort, where it reverses the price order for
        /// the profit strategies.
        /// </summary>
        private readonly PositionType _positionType;

        /// <summary>
        /// Caches the sum of QuantityToSell behind TotalQuantityToSell, despite its name.
        /// </summary>
        private DeferredValue<decimal> _lazyEvaluateAvailableQuantity;
        private DeferredValue<decimal> _lazyEvaluateTotalQuantity;
        private DeferredValue<decimal> _lazyEvaluateTotalQuantitySold;



        /// <summary>
        /// The position type comes from the open trade itself, and the entries are loaded before
        /// the cached sums are created.
        /// </summary>
        public UserSellQuantitiesList(IBusinessModelState businessModelState,
            CloseTradeAssignmentStrategyType closeTradeAssignmentStrategyType, OpenTradeBaseObject openTradeBaseObject) :
            base(businessModelState)
        {
            _closeTradeAssignmentStrategyType = closeTradeAssignmentStrategyType;
            _positionType = openTradeBaseObject.PositionType;

            LoadBusinessModelsFrom(openTradeBaseObject);
            InitializeLazyEvaluation();
        }

        /// <summary>
        /// The position type comes from the close trade's first open trade.
        /// </summary>
        public UserSellQuantitiesList(IBusinessModelState businessModelState,
            CloseTradeAssignmentStrategyType closeTradeAssignmentStrategyType, CloseTradeBaseObject closeTradeBaseObject)
            : base(businessModelState)
        {
            _closeTradeAssignmentStrategyType = closeTradeAssignmentStrategyType;
            _positionType = closeTradeBaseObject.FirstOpenTradeBaseObject.PositionType;

            LoadBusinessModelsFrom(closeTradeBaseObject);
            InitializeLazyEvaluation();
        }

        /// <summary>
        /// Registers the derived totals so that a change to any input total also raises a change
        /// for the total built from it.
        /// </summary>
        protected override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree)
        {
            base.InitializePropertyDependencyTree(propertyDependencyTree);

            this.PropertyChangeDependsOn(propertyDependencyTree, () => TotalProjectedQuantitySold,
                () => TotalQuantityToSell);

            this.PropertyChangeDependsOn(propertyDependencyTree, () => TotalProjectedQuantitySold,
                () => TotalQuantitySold);

            this.PropertyChangeDependsOn(propertyDependencyTree, () => TotalQuantityAvailable, () => TotalQuantity);
            this.PropertyChangeDependsOn(propertyDependencyTree, () => TotalQuantityAvailable, () => TotalQuantitySold);
        }

        /// <summary>
        /// Lots already assigned to the close trade become edit entries, and the remaining open
        /// trades become new entries. ExceptBy compares trades by Oid, so no trade gets both kinds
        /// of entry. For example, if the close trade covers trades A and B and the query returns A,
        /// B and C, only C is added as a new entry.
        /// </summary>
        private void LoadBusinessModelsFrom(CloseTradeBaseObject closeTradeBaseObject)
        {
            foreach (var closeTradeQuantityObject in closeTradeBaseObject.CloseTradeQuantityObjects)
            {
                var editUserSellQuantity =
                    new EditUserSellQuantity(BusinessModelState, closeTradeQuantityObject.OpenTradeQuantityObject,
                        closeTradeQuantityObject);
                AddBusinessModel(editUserSellQuantity);
            }

            foreach (var openTradeBaseObject in MoreLinq.MoreEnumerable.ExceptBy(
                         OpenTradeQueries.GetOpenTrades(false, closeTradeBaseObject),
                         closeTradeBaseObject.CloseTradeQuantityObjects
                             .Select(x => x.OpenTradeQuantityObject.OpenTradeBaseObject),
                         on => on.Oid))
            {
                var newUserSellQuantity =
                    new NewUserSellQuantity(BusinessModelState, openTradeBaseObject.CurrentOpenTradeQuantityObject);
                AddBusinessModel(newUserSellQuantity);
            }
        }

        private void LoadBusinessModelsFrom(OpenTradeBaseObject openTradeBaseObject)
        {
            // Every trade returned by the query gets a new entry for its current quantity object;
            // none are edit entries here.
            foreach (var openTradeBaseObject2 in OpenTradeQueries.GetOpenTrades(false, openTradeBaseObject))
            {
                var newUserSellQuantity =
                    new NewUserSellQuantity(BusinessModelState, openTradeBaseObject2.CurrentOpenTradeQuantityObject);
                AddBusinessModel(newUserSellQuantity);
            }
        }

        /// <summary>
        /// Each sum is computed on first read and cached until its Reset runs, so repeated reads
        /// don't walk the list again. The subscriptions tie each Reset to the matching item
        /// property and name the list property to raise.
        /// </summary>
        private void InitializeLazyEvaluation()
        {
            _lazyEvaluateAvailableQuantity = new DeferredValue<decimal>(() =>
                BusinessModels.Sum(x => x.QuantityToSell));

            GetPropertyChangedLinks().SubscribeLazy(this,
                x => EnumerableExtensions.Reduce(x.BusinessModels).QuantityToSell,
                () => _lazyEvaluateAvailableQuantity.Reset(),
                () => TotalQuantityToSell);


            _lazyEvaluateTotalQuantity = new DeferredValue<decimal>(() =>
                BusinessModels.Sum(x => x.Quantity));


            GetPropertyChangedLinks().SubscribeLazy(this,
                x => EnumerableExtensions.Reduce(x.BusinessModels).Quantity,
                () => _lazyEvaluateTotalQuantity.Reset(),
                () => TotalQuantity);


            _lazyEvaluateTotalQuantitySold = new DeferredValue<decimal>(() =>
                BusinessModels.Sum(x => x.QuantitySold));


            GetPropertyChangedLinks().SubscribeLazy(this,
                x => EnumerableExtensions.Reduce(x.BusinessModels).QuantitySold,
                () => _lazyEvaluateTotalQuantitySold.Reset(),
                () => TotalQuantitySold);
        }

        /// <summary>
        /// The comparison is strict, so entries dated exactly at dateTime are filtered out.
        /// </summary>
        public void AddWhereTransactionDateGreaterThenFilter(DateTime dateTime)
        {
            Func<UserSellQuantityBase, bool> transactionDateFilter =
                (a) => a.TransactionDateTime > dateTime;

            AddFilter(transactionDateFilter);
        }

        /// <summary>
        /// The enum check runs inside the predicate, so an unsupported EditMode throws when the
        /// filter is evaluated, not when it is added.
        /// </summary>
        public void AddWhereUserSellQuantityTypeFilter(EditMode userSellQuantityType)
        {
            Func<UserSellQuantityBase, bool> transactionDateFilter = a =>
            {
                switch (userSellQuantityType)
                {
                    case EditMode.New:
                        return a is NewUserSellQuantity;
                    case EditMode.Edit:
                        return a is EditUserSellQuantity;
                    default:
                        throw new InvalidEnumException(userSellQuantityType, nameof(userSellQuantityType));
                }
            };

            AddFilter(transactionDateFilter);
        }

        public decimal TotalQuantityToSell
        {
            get => _lazyEvaluateAvailableQuantity.Value;
            // Fills entries greedily in Sort order, giving each one at most its unsold remainder
            // (Quantity minus QuantitySold). For example, setting 150 over remainders of 100, 80
            // and 40 gives 100, 50 and 0. Any request beyond the summed remainders goes
            // unassigned, so the getter can then return less than was set.
            set
            {
                var quantityToSellLeftToAssign = value;

                foreach (var businessModel in Sort(_closeTradeAssignmentStrategyType, _positionType, BusinessModels))
                {
                    // The remainder only shrinks, so once it reaches zero every later lot is
                    // cleared to zero. A zero or negative request clears every lot.
                    if (quantityToSellLeftToAssign <= 0)
                    {
                        businessModel.QuantityToSell = 0;
                        continue;
                    }

                    businessModel.QuantityToSell =
                        Math.Min(quantityToSellLeftToAssign, businessModel.Quantity - businessModel.QuantitySold);

                    quantityToSellLeftToAssign -= businessModel.QuantityToSell;
                }
            }
        }

        /// <summary>
        /// Returns a lazily ordered sequence, which the setter's foreach evaluates. OrderBy and
        /// OrderByDescending are stable, so entries that tie keep their list order. Any strategy
        /// value not handled here throws.
        /// </summary>
        private static IEnumerable<UserSellQuantityBase> Sort(
            CloseTradeAssignmentStrategyType closeTradeAssignmentStrategyType, PositionType positionType,
            IEnumerable<UserSellQuantityBase> userSellQuantityBaseEnumerable)
        {
            if (closeTradeAssignmentStrategyType == CloseTradeAssignmentStrategyType.NewestFirst)
            {
                return userSellQuantityBaseEnumerable.OrderByDescending(x =>
                    x.OpenTradeQuantityObject.OpenTradeBaseObject.TransactionDateTime);
            }

            if (closeTradeAssignmentStrategyType == CloseTradeAssignmentStrategyType.OldestFirst)
            {
                return userSellQuantityBaseEnumerable.OrderBy(x =>
                    x.OpenTradeQuantityObject.OpenTradeBaseObject.TransactionDateTime);
            }

            // For a long position this puts the highest-priced lots first, and for any other
            // position type the lowest-priced first.
            if (closeTradeAssignmentStrategyType == CloseTradeAssignmentStrategyType.MinimumProfit)
            {
                if (positionType == PositionType.Long)
                {
                    return userSellQuantityBaseEnumerable.OrderByDescending(x => x.OpenTradeQuantityObject.Price);
                }

                return userSellQuantityBaseEnumerable.OrderBy(x => x.OpenTradeQuantityObject.Price);
            }

            // This is the reverse of the MinimumProfit order: cheapest lots first for a long
            // position.
            if (closeTradeAssignmentStrategyType == CloseTradeAssignmentStrategyType.MaximumProfit)
            {
                if (positionType == PositionType.Long)
                {
                    return userSellQuantityBaseEnumerable.OrderBy(x => x.OpenTradeQuantityObject.Price);
                }

                return userSellQuantityBaseEnumerable.OrderByDescending(x => x.OpenTradeQuantityObject.Price);
            }

            throw new InvalidEnumException(closeTradeAssignmentStrategyType, nameof(closeTradeAssignmentStrategyType));
        }


        public decimal TotalQuantity => _lazyEvaluateTotalQuantity.Value;

        public decimal TotalQuantitySold => _lazyEvaluateTotalQuantitySold.Value;

        /// <summary>
        /// Adds the pending sale to what is already sold; for example, 30 sold plus 50 to sell
        /// gives 80.
        /// </summary>
        public decimal TotalProjectedQuantitySold => TotalQuantitySold + TotalQuantityToSell;

        /// <summary>
        /// Counts only what is already sold, not the pending QuantityToSell; for example, a total
        /// of 200 with 30 sold gives 170.
        /// </summary>
        public decimal TotalQuantityAvailable => TotalQuantity - TotalQuantitySold;
    }
}
