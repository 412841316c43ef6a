/*
 * Links an ordered chain of open-trade quantity records, in which an adjustment record rescales
 * the holding left by the record before it. AllocateQuantities walks forward by Order and fills
 * each record's quantity, previously sold amount and price from its predecessor; it can also fill
 * stop loss and target. Adjustment records scale and round the quantity and keep the rounded-off
 * fraction. AllocateQuantityRanges walks backward from the highest Order and uses those fractions
 * and rounding types to convert each later record's amounts into the earlier record's units,
 * setting that record's minimum and maximum sellable quantities. Only records of exactly the two
 * known types are accepted.
 */
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.Linq;

public static class OpenTradeQuantityAllocator
{
    public static void AllocateQuantities(IEnumerable<OpenTradeQuantityObject> openTradeQuantityObjects, bool isAdjustQuantityAllNonFinalObjects)
    {
        // The ordering is deferred, so Any, First and the loop each enumerate the source again;
        // the source must yield the same items every time.
        var orderedEnumerable = openTradeQuantityObjects.OrderBy(i => i.Order);

        if (orderedEnumerable.Any() == false)
        {
            return;
        }

        var lastFilteredQuantityItem = orderedEnumerable.First();

        // The first record starts the chain with nothing sold before it.
        lastFilteredQuantityItem.QuantitySoldPreviously = 0;

        foreach (var currentQuantityItem in orderedEnumerable.Skip(1))
        {
            // Each record is filled from the one processed just before it, so sold totals
            // accumulate along Order.
            FilterQuantity(lastFilteredQuantityItem, currentQuantityItem, isAdjustQuantityAllNonFinalObjects);

            lastFilteredQuantityItem = currentQuantityItem;
        }
    }

    /// <summary>
    /// Rebuilds the largest unrounded value that a rounded quantity could have come from, using the
    /// fraction kept when rounding. Down: 40 with fraction 0.5 gives 40.5. Up: 41 with fraction 0.5
    /// gives 40.5, while a zero fraction means nothing was rounded and 41 stays. None: the quantity
    /// as it is.
    /// </summary>
    private static decimal GetMaxQuantity(decimal quantity, decimal fractionalQuantity, RoundingType roundingType)
    {
        switch (roundingType)
        {
            case RoundingType.Down:
                return quantity + fractionalQuantity;
            case RoundingType.Up:
                return fractionalQuantity > 0 ? quantity - 1 + fractionalQuantity : quantity;
            case RoundingType.None:
                return quantity;
            default:
                throw new InvalidEnumException(roundingType, ResourceStrings.Lookup(-467430819));
        }
    }

    /// <summary>
    /// Fills currentQuantityItem from itemToAdjustTo, its predecessor by Order; the flag decides
    /// whether stop loss and target also pass through the cost-basis adjustment.
    /// </summary>
    private static void FilterQuantity(OpenTradeQuantityObject itemToAdjustTo, OpenTradeQuantityObject currentQuantityItem, bool adjustCostBasisAndTarget)
    {
        var openTradeQuantityType = currentQuantityItem.GetType();
        // An exact type match is used, so any other subclass reaches the throw below.
        if (openTradeQuantityType == typeof(OpenTradeQuantityObject))
        {
            //不需要调整变量
            currentQuantityItem.QuantitySoldPreviously = itemToAdjustTo.QuantitySoldPreviously + itemToAdjustTo.QuantitySoldWithPendingIncluded;
            // A plain record takes over whatever the predecessor has not sold, at the same price,
            // with nothing rescaled.
            currentQuantityItem.Quantity = itemToAdjustTo.QuantityUnsold;
            currentQuantityItem.Price = itemToAdjustTo.Price;
            return;
        }

        if (openTradeQuantityType != typeof(OpenTradeQuantityAdjustmentObject))
        {
            throw new Exception($"{nameof(openTradeQuantityType)}={openTradeQuantityType}不正确");
        }

        //需要调整变量
        var quantityToAdjust = ((OpenTradeQuantityAdjustmentObject)currentQuantityItem);
        var itemToAdjustToUnsold = itemToAdjustTo.QuantityUnsold;
        // Example: a predecessor with 81 unsold and a percentage of 0.5 gives 40.5.
        var unadjustedQuantity = AdjustQuantity(quantityToAdjust, itemToAdjustToUnsold);

        var soldQuantityToUse = itemToAdjustTo.QuantitySoldPreviously + itemToAdjustTo.QuantitySoldWithPendingIncluded;
        // The sold total is rescaled as well but never rounded, so it can keep a fraction.
        var adjustedSoldQuantity = AdjustQuantity(quantityToAdjust, soldQuantityToUse);

        /* Calculate the adjusted quantity (i.e. the quantity we should now deal with in the trade process) (40.1 => 40) */
        decimal adjustedQuantity;
        // With 40.5: Down gives 40, Up gives 41, and None keeps 40.5.
        if (quantityToAdjust.QuantityRoundingType == RoundingType.Down)
        {
            adjustedQuantity = Math.Floor(unadjustedQuantity);
        }
        else if (quantityToAdjust.QuantityRoundingType == RoundingType.Up)
        {
            adjustedQuantity = Math.Ceiling(unadjustedQuantity);
        }
        else if (quantityToAdjust.QuantityRoundingType == RoundingType.None)
        {
            adjustedQuantity = unadjustedQuantity;
        }
        else
        {
            throw new InvalidEnumException(quantityToAdjust.QuantityRoundingType,
                $"需要{nameof(quantityToAdjust.QuantityRoundingType)}={ quantityToAdjust.QuantityRoundingType}的计算方法");
        }

        /* Adjust the quantity variables */

        quantityToAdjust.QuantitySoldPreviously = adjustedSoldQuantity;

        quantityToAdjust.Quantity = adjustedQuantity;
        // The fraction is kept so that AdjustMinMaxQuantity can reverse the rounding through
        // GetMaxQuantity.
        quantityToAdjust.FractionalQuantity = DecimalExtensions.FractionalPart(unadjustedQuantity);

        /* Adjust the cost basis price */
        quantityToAdjust.Price = CalculateCostBasisPrice(quantityToAdjust, itemToAdjustTo.Price);

        /* Adjust the stop loss... */
        if (adjustCostBasisAndTarget)
        {
            // A stop loss is rescaled only when its type is Fixed.
            if (itemToAdjustTo.InitialStopLossType == InitialStopLossOrTargetType.Fixed)
            {
                quantityToAdjust.InitialStopLoss = CalculateCostBasisPrice(quantityToAdjust, itemToAdjustTo.InitialStopLoss);
            }

            // The current stop loss is carried over whenever the initial stop-loss type is not the
            // default and a current price exists, whether or not that type is Fixed.
            if (itemToAdjustTo.InitialStopLossType != default(InitialStopLossOrTargetType)
                && itemToAdjustTo.CurrentStopLossPrice != null)
            {
                quantityToAdjust.CurrentStopLossPrice = CalculateCostBasisPrice(quantityToAdjust, (decimal)itemToAdjustTo.CurrentStopLossPrice);
            }
        }

        /* ...and the target */
        if (adjustCostBasisAndTarget && itemToAdjustTo.TargetType == InitialStopLossOrTargetType.Fixed)
        {
            // Without the flag, or when the target type is not Fixed, the adjustment record's
            // target is left unchanged.
            quantityToAdjust.Target = CalculateCostBasisPrice(quantityToAdjust, itemToAdjustTo.Target);
        }
    }

    /// <summary>
    /// Example: a price of 20 becomes 22 with an amount per unit of 2, or 10 with a percentage of
    /// 0.5; the percentage is used directly as a multiplier, not as a value out of 100.
    /// </summary>
    private static decimal CalculateCostBasisPrice(OpenTradeQuantityAdjustmentObject openTradeQuantityAdjustmentObject, decimal preAdjustCostBasis)
    {
        switch (openTradeQuantityAdjustmentObject.CostBasisAdjustmentType)
        {
            case CostBasisAdjustmentType.None:
                return preAdjustCostBasis;

            case CostBasisAdjustmentType.AmountPerUnit:
                return preAdjustCostBasis + openTradeQuantityAdjustmentObject.CostBasisAdjustmentAmountPerUnit;

            case CostBasisAdjustmentType.Percentage:
                return preAdjustCostBasis * openTradeQuantityAdjustmentObject.CostBasisAdjustmentPercentage;

            default:
                throw new InvalidEnumException(openTradeQuantityAdjustmentObject.CostBasisAdjustmentType, ResourceStrings.Lookup(-467430799));
        }
    }

    /// <summary>
    /// The percentage scales the quantity as a direct multiplier; any other adjustment type throws.
    /// </summary>
    private static decimal AdjustQuantity(OpenTradeQuantityAdjustmentObject openTradeQuantityAdjustmentObject, decimal preAdjustQuantity)
    {
        switch (openTradeQuantityAdjustmentObject.QuantityAdjustmentType)
        {
            case QuantityAdjustmentType.None:
                return preAdjustQuantity;

            case QuantityAdjustmentType.Percentage:
                return preAdjustQuantity * openTradeQuantityAdjustmentObject.QuantityAdjustmentPercentage;

            default:
                throw new InvalidEnumException(openTradeQuantityAdjustmentObject.QuantityAdjustmentType, ResourceStrings.Lookup(-467425562));
        }
    }

    /// <summary>
    /// Undoes AdjustQuantity by dividing by the same multiplier, which turns an amount in this
    /// record's units back into the previous record's units: 40.5 at 0.5 gives 81. A zero
    /// percentage throws DivideByZeroException.
    /// </summary>
    private static decimal ConvertFromFraction(OpenTradeQuantityAdjustmentObject openTradeQuantityAdjustmentObject, decimal adjustedQuantity)
    {
        switch (openTradeQuantityAdjustmentObject.QuantityAdjustmentType)
        {
            case QuantityAdjustmentType.None:
                return adjustedQuantity;

            case QuantityAdjustmentType.Percentage:
                return adjustedQuantity / openTradeQuantityAdjustmentObject.QuantityAdjustmentPercentage;

            default:
                throw new InvalidEnumException(openTradeQuantityAdjustmentObject.QuantityAdjustmentType, ResourceStrings.Lookup(-467430905));
        }
    }

    /// <summary>
    /// Expects AllocateQuantities to have run first, since it reads the stored fractions and
    /// quantities.
    /// </summary>
    public static void AllocateQuantityRanges(IEnumerable<OpenTradeQuantityObject> openTradeQuantityObjects)
    {
        if (openTradeQuantityObjects.Any() == false)
        {
            return;
        }

        // The record with the highest Order is the one being sold from, and its bounds come
        // straight from its own figures.
        var sellingOpenTradeQuantity = openTradeQuantityObjects.OrderByDescending(i => i.Order).First();

        sellingOpenTradeQuantity.MaxSoldQuantityAllowed = sellingOpenTradeQuantity.Quantity;
        sellingOpenTradeQuantity.MinQuantityAllowed = sellingOpenTradeQuantity.QuantitySoldWithPendingIncluded;

        // Walks toward lower Order; each record's range is computed from the record after it,
        // which then becomes the reference for the next step.
        foreach (var buyingOpenTradeQuantity in openTradeQuantityObjects.OrderByDescending(i => i.Order).Skip(1))
        {
            AdjustMinMaxQuantity(sellingOpenTradeQuantity, buyingOpenTradeQuantity);

            sellingOpenTradeQuantity = buyingOpenTradeQuantity;
        }
    }

    /// <summary>
    /// 因为转换过程的四舍五入 我们要反推出可卖出的上限
    /// This complicated stuff is required because of the possibility that there 
    /// are quantity adjustments applicable for the trade where a balance is being sold - some of which may
    /// result from rounding.
    /// </summary>
    private static void AdjustMinMaxQuantity(OpenTradeQuantityObject lastQuantityItem,
        OpenTradeQuantityObject currentQuantityItem)
    {
        // The later record's type decides whether its amounts must be converted back before they
        // apply to the earlier record.
        var openTradeQuantityType = lastQuantityItem.GetType();

        /* No conversion required */
        if (openTradeQuantityType == typeof(OpenTradeQuantityObject))
        {
            /* Calculate the maximum amount to be sold */
            var lastQuantityItemUnadjusted = lastQuantityItem.QuantityUnsold;
            // Without conversion, the earlier record may sell what it has already sold plus
            // everything the later record still holds, and must sell at least what both have sold.
            currentQuantityItem.MaxSoldQuantityAllowed =
                currentQuantityItem.QuantitySoldWithPendingIncluded + lastQuantityItemUnadjusted;

            /* Calculate the minimum amount that will need to be sold (if any) - note that we need to allow for
             * rounding */
            currentQuantityItem.MinQuantityAllowed =
                currentQuantityItem.QuantitySoldWithPendingIncluded +
                lastQuantityItem.QuantitySoldWithPendingIncluded;
            return;
        }

        /* Conversion required */

        if (openTradeQuantityType != typeof(OpenTradeQuantityAdjustmentObject))
        {
            throw new Exception($"{nameof(openTradeQuantityType)}={openTradeQuantityType}不正确");
        }
        var lastOpenTradeQuantityAdjustmentObject = (OpenTradeQuantityAdjustmentObject)lastQuantityItem;
        /* Calculate the maximum amount to be sold */

        var lastItemQuantityUnsold = lastOpenTradeQuantityAdjustmentObject.QuantityUnsold;

        // When the later record has nothing unsold, the earlier one gets no room beyond what it
        // has already sold.
        if (lastItemQuantityUnsold == 0)
        {
            currentQuantityItem.MaxSoldQuantityAllowed = currentQuantityItem.QuantitySoldWithPendingIncluded;
        }
        else
        {
            // Example: 40 unsold, fraction 0.5, Down rounding, percentage 0.5. GetMaxQuantity
            // gives 40.5 and ConvertFromFraction gives 81, so the maximum is the earlier record's
            // sold amount plus 81.
            var lastItemQuantityUnsoldAdjusted = GetMaxQuantity(lastItemQuantityUnsold, lastOpenTradeQuantityAdjustmentObject.FractionalQuantity, lastOpenTradeQuantityAdjustmentObject.QuantityRoundingType);

            var unadjustUnsoldQuantity =
                ConvertFromFraction(lastOpenTradeQuantityAdjustmentObject, lastItemQuantityUnsoldAdjusted);

            currentQuantityItem.MaxSoldQuantityAllowed =
                currentQuantityItem.QuantitySoldWithPendingIncluded + unadjustUnsoldQuantity;
        }

        /* Calculate the minimum amount that will need to be sold (if any) - note that we need to allow for rounding */
        var adjustedQuantity = GetMaxQuantity(lastOpenTradeQuantityAdjustmentObject.Quantity,
            lastOpenTradeQuantityAdjustmentObject.FractionalQuantity, lastOpenTradeQuantityAdjustmentObject.QuantityRoundingType);
        // When the later record has sold its whole rebuilt quantity or more, the minimum uses that
        // quantity instead of the sold amount, which caps it there.
        if (lastQuantityItem.QuantitySoldWithPendingIncluded >= adjustedQuantity)
        {
            var currentAdjustedQuantity = ConvertFromFraction(lastOpenTradeQuantityAdjustmentObject, adjustedQuantity);
            currentQuantityItem.MinQuantityAllowed = currentQuantityItem.QuantitySoldWithPendingIncluded + currentAdjustedQuantity;
            return;
        }

        // Otherwise the later record's sold amount is converted back; for example, 10 at 0.5
        // becomes 20 in the earlier record's units.
        var currentQuantitySoldWithPendingIncludedAdjusted =
            ConvertFromFraction(lastOpenTradeQuantityAdjustmentObject, lastQuantityItem.QuantitySoldWithPendingIncluded);

        currentQuantityItem.MinQuantityAllowed =
            currentQuantityItem.QuantitySoldWithPendingIncluded + currentQuantitySoldWithPendingIncludedAdjusted;
    }

    /* Keeps a default value for Currency Conversion Rates, i.e. when
     * the source and target currencies are the same, the conversion rate should always be 1. */
    /* Note that we do not currently check that the user has been able to enter a number for this field. */

    public static void NormalizeConversionRate(ITradeObject tradeObject)
    {
        // Different currencies leave the entered rate untouched.
        if (tradeObject.CurrencyConversionRateObject.SourceCurrencyObject == tradeObject.CurrencyConversionRateObject.TargetCurrencyObject)
        {
            tradeObject.CurrencyConversionRateObject.ConversionRate = 1;
        }
    }
}
