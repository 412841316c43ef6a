/*
 * Presents one open-trade quantity adjustment record for display. The constructor copies the
 * quantity percentage, the cost-basis per-unit amount and the cost-basis percentage out of the
 * record, keeping each one only when the record's adjustment type selects it. When the record has
 * no description, it builds a summary instead. Those copied values and the description are fixed
 * after construction, while the date, rounding and adjustment-type properties read through to the
 * record on every get.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;
using System;

public sealed class QuantityAdjustmentViewModel : BusinessModelMember
{
    private readonly OpenTradeQuantityAdjustmentObject _OpenTradeQuantityAdjustmentObject;
    private decimal? _QuantityAdjustmentPercentage;
    private Money _CostBasisAdjustmentAmountPerUnit;
    private decimal? _CostBasisAdjustmentPercentage;
    private string _Description;
    
    public QuantityAdjustmentViewModel(IBusinessModelState state, OpenTradeQuantityAdjustmentObject openTradeQuantityAdjustmentObject) : base(state)
    {
        _OpenTradeQuantityAdjustmentObject = openTradeQuantityAdjustmentObject;
        Construct();
    }

    private void Construct()
    {
        decimal zero;
        
        // Null unless the quantity adjustment type is Percentage, so a stored percentage is not
        // shown for other types.
        QuantityAdjustmentPercentage = OpenTradeQuantityAdjustmentObject.QuantityAdjustmentType == QuantityAdjustmentType.Percentage ? OpenTradeQuantityAdjustmentObject.QuantityAdjustmentPercentage : new decimal?();
        
        if (OpenTradeQuantityAdjustmentObject.CostBasisAdjustmentType == CostBasisAdjustmentType.AmountPerUnit)
        {
            // The amount is expressed in the currency of the trade's ticker.
            CostBasisAdjustmentAmountPerUnit = new Money(OpenTradeQuantityAdjustmentObject.OpenTradeBaseObject.TickerBaseObject.CurrencyObject,OpenTradeQuantityAdjustmentObject.CostBasisAdjustmentAmountPerUnit);
        }
        else
        {
            // Other types still get a Money in that currency, but with a null amount.
            CostBasisAdjustmentAmountPerUnit = new Money(OpenTradeQuantityAdjustmentObject.OpenTradeBaseObject.TickerBaseObject.CurrencyObject, null);
        }

        CostBasisAdjustmentPercentage = OpenTradeQuantityAdjustmentObject.CostBasisAdjustmentType == CostBasisAdjustmentType.Percentage ? OpenTradeQuantityAdjustmentObject.CostBasisAdjustmentPercentage : new decimal?();
        
        // A blank or whitespace-only stored description is replaced by a generated one that covers
        // both adjustments.
        if (string.IsNullOrWhiteSpace(OpenTradeQuantityAdjustmentObject.Description))
        {
            string quantityDescription;
            switch (QuantityAdjustmentType)
            {
                case QuantityAdjustmentType.None:
                    {
                        quantityDescription = "Inherit";
                        break;
                    }
                case QuantityAdjustmentType.Percentage:
                    {
                        // The text prints the value's distance from 1. For example, 1.25 gives
                        // "Increase position size by 0.25%", 0.8 gives "Decrease position size by
                        // 0.2%", and exactly 1 falls to the decrease text with 0. A null value
                        // fails the HasValue test, and the lifted subtraction yields null, which
                        // string.Format prints as nothing.
                        zero = QuantityAdjustmentPercentage.GetValueOrDefault();
                        string nullable1 = zero > decimal.One & QuantityAdjustmentPercentage.HasValue ? string.Format("Increase position size by {0}%", QuantityAdjustmentPercentage - decimal.One) : string.Format("Decrease position size by {0}%", decimal.One - QuantityAdjustmentPercentage);
                        quantityDescription = nullable1;
                        break;
                    }
                default:
                    {
                        // Any quantity type other than None or Percentage throws, so construction
                        // fails for it.
                        throw new InvalidEnumException(QuantityAdjustmentType, ResourceStrings.Lookup(-467425354));
                    }
            }

            string costBasisDescription;
            switch (CostBasisAdjustmentType)
            {
                case CostBasisAdjustmentType.None:
                    {
                        costBasisDescription = "Inherit";
                        break;
                    }
                case CostBasisAdjustmentType.AmountPerUnit:
                    {

                        // Zero counts as an increase, and the Money value is written into the text
                        // as it is.
                        if ((decimal)CostBasisAdjustmentAmountPerUnit >= decimal.Zero)
                        {
                            costBasisDescription = $"Increase cost basis by {CostBasisAdjustmentAmountPerUnit}";
                        }
                        else
                        {
                            costBasisDescription = $"Decrease cost basis by {CostBasisAdjustmentAmountPerUnit}";
                        }
                        break;
                    }
                case CostBasisAdjustmentType.Percentage:
                    {
                        // Same rule as the quantity percentage: 1.1 gives "Increase cost basis by
                        // 0.1%", and 0.9 gives "Decrease cost basis by 0.1%".
                        zero = CostBasisAdjustmentPercentage.GetValueOrDefault();
                        string nullable1 = zero > decimal.One & CostBasisAdjustmentPercentage.HasValue ? string.Format("Increase cost basis by {0}%", CostBasisAdjustmentPercentage - decimal.One) : string.Format("Decrease cost basis by {0}%", decimal.One - CostBasisAdjustmentPercentage);
                        costBasisDescription = nullable1;
                        break;
                    }
                default:
                    {
                        // Any cost-basis type other than None, AmountPerUnit or Percentage throws.
                        throw new InvalidEnumException(CostBasisAdjustmentType, ResourceStrings.Lookup(-467425354));
                    }
            }

            // For example, no quantity change with a 1.1 cost-basis percentage gives "[Quantity]
            // Inherit | [Cost Basis] Increase cost basis by 0.1%".
            Description = $"[Quantity] {quantityDescription} | [Cost Basis] {costBasisDescription}";
        }
        else
        {
            // A non-blank stored description is used word for word.
            Description = OpenTradeQuantityAdjustmentObject.Description;
        }

    }

    public OpenTradeQuantityAdjustmentObject OpenTradeQuantityAdjustmentObject
    {
        get
        {
            return _OpenTradeQuantityAdjustmentObject;
        }
    }

    /// <summary>
    /// Read from the record on every get, unlike the values copied in Construct.
    /// </summary>
    public DateTime EffectiveDateTime
    {
        get
        {
            return OpenTradeQuantityAdjustmentObject.AdjustmentEffectiveDateTime;
        }
    }

    public RoundingType QuantityRoundingType
    {
        get
        {
            return OpenTradeQuantityAdjustmentObject.QuantityRoundingType;
        }
    }

    public QuantityAdjustmentType QuantityAdjustmentType
    {
        get
        {
            return OpenTradeQuantityAdjustmentObject.QuantityAdjustmentType;
        }
    }

    /// <summary>
    /// Set only in Construct, so later changes to the record's percentage do not show here.
    /// </summary>
    public decimal? QuantityAdjustmentPercentage
    {
        get
        {
            return _QuantityAdjustmentPercentage;
        }
        private set
        {
            _QuantityAdjustmentPercentage = value;
        }
    }

    public CostBasisAdjustmentType CostBasisAdjustmentType
    {
        get
        {
            return OpenTradeQuantityAdjustmentObject.CostBasisAdjustmentType;
        }
    }

    public Money CostBasisAdjustmentAmountPerUnit
    {
        get
        {
            return _CostBasisAdjustmentAmountPerUnit;
        }
        private set
        {
            _CostBasisAdjustmentAmountPerUnit = value;
        }
    }

    public decimal? CostBasisAdjustmentPercentage
    {
        get
        {
            return _CostBasisAdjustmentPercentage;
        }
        private set
        {
            _CostBasisAdjustmentPercentage = value;
        }
    }

    public string Description
    {
        get
        {
            return _Description;
        }
        private set
        {
            _Description = value;
        }
    }
}
