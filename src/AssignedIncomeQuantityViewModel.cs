/*
 * Exposes one assigned income quantity record to the UI, plus two values built on first read: the
 * trades for the record's open trade within the income's window, and the income model from the
 * shared cache. Both sit in DeferredValue fields that InitializeLazyProperties sets up. When the
 * object moves to another dispatcher, only values already built are rebound.
 */
using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

public sealed class AssignedIncomeQuantityViewModel : BusinessModelMember
{
  private readonly AssignedIncomeQuantityObject _AssignedIncomeQuantityObject;

  private DeferredValue<TradesList> _Trades;
  private DeferredValue<IncomeModel> _IncomeBase;

  public AssignedIncomeQuantityViewModel(IBusinessModelState businessModelState,
                                         AssignedIncomeQuantityObject assignedIncomeQuantityObject)
    : base(businessModelState)
  {
    _AssignedIncomeQuantityObject = assignedIncomeQuantityObject;

    // The record must be stored first, because both factory delegates read it through
    // AssignedIncomeQuantityObject when they eventually run.
    InitializeLazyProperties();
  }

  /// <summary>
  /// This is public, so a later call replaces both deferred values; anything already built is
  /// dropped and rebuilt on the next read.
  /// </summary>
  public void InitializeLazyProperties()
  {
    _Trades = new DeferredValue<TradesList>(
      delegate
      {
        // The list starts from the single open trade, in the currency of the income's stock
        // ticker. It is then narrowed to that trade's ID and, if the trade was sold, to sell dates
        // on or after the ex-income date.
        var result = new TradesList(BusinessModelState, AssignedIncomeQuantityObject.IncomeBaseObject.StockTickerObject.CurrencyObject, SequenceExtensions.ToSingleEnumerable<OpenTradeBaseObject>(AssignedIncomeQuantityObject.OpenTradeBaseObject));
        result.AddWhereOpenTradeIDFilter(AssignedIncomeQuantityObject.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID);
        result.AddWhereSellDateGreaterThenEqualToFilterIfSold(AssignedIncomeQuantityObject.IncomeBaseObject.ExIncomeDate);
        result.ApplyFilters();
        return result;
      });

    _IncomeBase = new DeferredValue<IncomeModel>(
      () => BusinessModelState.BusinessModelCache.GetIncomeBase(BusinessModelState, AssignedIncomeQuantityObject.IncomeBaseObject));
  }

  public AssignedIncomeQuantityObject AssignedIncomeQuantityObject => _AssignedIncomeQuantityObject;

  public TradesList Trades => _Trades.Value;
  public IncomeModel IncomeBase => _IncomeBase.Value;

  public Decimal Quantity => AssignedIncomeQuantityObject.Quantity;

  public override Boolean Equals(Object obj)
  {
    if (obj == null)
      return false;
    if (GetType() != obj.GetType())
      return false;
    var item2 = (AssignedIncomeQuantityViewModel)obj;
    // Two instances are equal when their records share the type-safe ID; null or another runtime
    // type is never equal.
    return AssignedIncomeQuantityObject.TypeSafeAssignedIncomeQuantityObjectID == item2.AssignedIncomeQuantityObject.TypeSafeAssignedIncomeQuantityObjectID;
  }

  public override Int32 GetHashCode() => AssignedIncomeQuantityObject.Oid.GetHashCode();

  protected override void OnTransitionFromThread(System.Windows.Threading.Dispatcher transitionedToDispatcher, System.Runtime.CompilerServices.ConditionalWeakTable<IDispatcherBinding, Object> inheritenceChain)
  {
    base.OnTransitionFromThread(transitionedToDispatcher, inheritenceChain);

    // Checking IsValueCreated keeps the rebinding from forcing a load that has not yet happened.
    if (_Trades.IsValueCreated())
      Trades.BindDispatcher(transitionedToDispatcher, inheritenceChain);

    if (_IncomeBase.IsValueCreated())
      IncomeBase.BindDispatcher(transitionedToDispatcher, inheritenceChain);
  }
}
