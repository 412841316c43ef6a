/*
 * Records what happens to model objects of one type in a data session. Handlers for the adapter's
 * deleted, updated and saved events look up or create a ChangeRecord keyed by the object's
 * TemporaryKey. Each handler sets the record's state and a readable identifier, then copies
 * old/new value pairs of modified persistent members into the record. Members registered through
 * AddMemberAlias are followed into the associated persistent object instead, and its modified
 * members go into a nested dictionary under the alias name. On a unit-of-work reset the tracker
 * unsubscribes, lets the derived class act through OnCommitted, prunes or resets records, and
 * subscribes again.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.Linq;
using FormulaModel = PortfolioManager.DatabaseModel.Formula;
using ImportTransaction = PortfolioManager.DatabaseModel.ImportTransaction;
using TradingNote = PortfolioManager.DatabaseModel.TradingNote;

public abstract class ChangeTracker<T> where T : ModelObjectBase {
    #region Fields
    /// <summary>
    /// Names listed here make ShouldSkipMember return true, so such members are never recorded even
    /// when modified.
    /// </summary>
    private readonly HashSet<string> _allowedXpMemberNames = new HashSet<string> {
        nameof(TradeExpenseObject.TradeObject)
    };
    private readonly IObjectEvents<T> _objectAdapter;
    /// <summary>
    /// Key is a member of the tracked type whose value is followed into an associated object; value
    /// is the member name on that object that is left out when its changes are copied.
    /// </summary>
    private readonly Dictionary<string, string> _associationAdapterIdentifiers;
    private readonly WeakEventListener<ValueEventArgs<T>> _objectDeletedEventHandler;
    private readonly WeakEventListener<ValueEventArgs<T>> _objectUpdatedEventHandler;
    private readonly WeakEventListener<ValueEventArgs<T>> _objectSavedEventHandler;
    private readonly WeakEventListener<ValueEventArgs<IDataSession>> _resetUnitOfWorkEventHandler;
    private readonly string _objectAdapterIdentifier;
    /// <summary>
    /// One record per TemporaryKey, created on first event or association; records survive a reset
    /// unless their state is Deleted.
    /// </summary>
    private readonly Dictionary<TemporaryKey, ChangeRecord<T>> _proxiesInternal;
    #endregion
    #region Constructors
    /// <summary>
    /// The subscription comes last because SubscribeToEvents needs the adapter and all four
    /// listeners assigned first.
    /// </summary>
    protected ChangeTracker(string objectAdapterIdentifier, IObjectEvents<T> objectAdapter) {
        _objectAdapterIdentifier = objectAdapterIdentifier;
        _objectAdapter = objectAdapter;
        _associationAdapterIdentifiers = new Dictionary<string, string>();
        _proxiesInternal = new Dictionary<TemporaryKey, ChangeRecord<T>>();
        // Listener instances are kept in fields so that UnsubscribeFromEvents can pass the same
        // objects to RemoveListener.
        _objectDeletedEventHandler = new WeakEventListener<ValueEventArgs<T>>(new EventHandler<ValueEventArgs<T>>(OnObjectDeleted));
        _objectUpdatedEventHandler = new WeakEventListener<ValueEventArgs<T>>(new EventHandler<ValueEventArgs<T>>(OnObjectUpdated));
        _objectSavedEventHandler = new WeakEventListener<ValueEventArgs<T>>(new EventHandler<ValueEventArgs<T>>(OnObjectSaved));
        _resetUnitOfWorkEventHandler = new WeakEventListener<ValueEventArgs<IDataSession>>(new EventHandler<ValueEventArgs<IDataSession>>(ResetUnitOfWorkBeforeEventHandler));
        SubscribeToEvents();
    }
    #endregion

    #region Methods
    protected string GetCollectionName() => _objectAdapterIdentifier;
    /// <summary>
    /// Returns the live dictionary, not a snapshot, so its contents change as further events arrive
    /// or a reset prunes it.
    /// </summary>
    protected IReadOnlyDictionary<TemporaryKey, ChangeRecord<T>> GetPendingChanges() => _proxiesInternal;

    #region Eventhandling
    /// <summary>
    /// The session listener is attached to whatever GetSession returns now, and
    /// UnsubscribeFromEvents calls GetSession again, so removal matches only if both calls return
    /// the same session.
    /// </summary>
    private void SubscribeToEvents() {
        WeakEventManagerBase<DeliverySubscriber<T>, IObjectEvents<T>>.AddListener(_objectAdapter, _objectDeletedEventHandler);
        WeakEventManagerBase<EventSubscriber<T>, IObjectEvents<T>>.AddListener(_objectAdapter, _objectSavedEventHandler);
        WeakEventManagerBase<ModelEventRelay<T>, IObjectEvents<T>>.AddListener(_objectAdapter, _objectUpdatedEventHandler);
        WeakEventManagerBase<SessionChangeBinder, IDataSession>.AddListener(_objectAdapter.GetSession(), _resetUnitOfWorkEventHandler);
    }
    private void UnsubscribeFromEvents() {
        WeakEventManagerBase<DeliverySubscriber<T>, IObjectEvents<T>>.RemoveListener(_objectAdapter, _objectDeletedEventHandler);
        WeakEventManagerBase<EventSubscriber<T>, IObjectEvents<T>>.RemoveListener(_objectAdapter, _objectSavedEventHandler);
        WeakEventManagerBase<ModelEventRelay<T>, IObjectEvents<T>>.RemoveListener(_objectAdapter, _objectUpdatedEventHandler);
        WeakEventManagerBase<SessionChangeBinder, IDataSession>.RemoveListener(_objectAdapter.GetSession(), _resetUnitOfWorkEventHandler);
    }
    #region ResetUnitOfWork
    /// <summary>
    /// Unsubscribing first keeps events raised during OnCommitted or the record resets from
    /// creating or changing records while this loop edits the dictionary; the listeners are
    /// attached again at the end.
    /// </summary>
    private void ResetUnitOfWorkBeforeEventHandler(object sender, ValueEventArgs<IDataSession> e) {
        UnsubscribeFromEvents();
        OnCommitted();
        // ToList takes a snapshot because removing from a Dictionary while enumerating it directly
        // throws.
        foreach (var proxyEntry in _proxiesInternal.ToList()) {
            var proxy = proxyEntry.Value;
            // Deleted records are dropped for good; all others are reset and kept for the next
            // unit of work.
            if (proxy.GetState() == SaveState.Deleted) {
                _proxiesInternal.Remove(proxyEntry.Key);
                continue;
            }
            proxy.Reset();
        }
        SubscribeToEvents();
    }
    #endregion
    #region UnitOfWorkObjectEvents
    #region ObjectDeleted
    /// <summary>
    /// Each event overwrites the state, so the last of deleted, updated or saved wins. If no
    /// display name can be built, the record keeps any identifier it already had.
    /// </summary>
    protected virtual void OnObjectDeleted(object sender, ValueEventArgs<T> e) {
        var proxy = GetProxy(e.GetValue());
        proxy.SetState(SaveState.Deleted);
        if (TryGetDisplayName(e.GetValue(), out String identifier)) {
            proxy.SetIdentifier(identifier);
        }
        SaveOrUpdateAssociations(e.GetValue(), proxy);
    }
    #endregion
    #region ObjectUpdated
    /// <summary>
    /// Same steps as OnObjectDeleted, marking the record Updated.
    /// </summary>
    protected virtual void OnObjectUpdated(object sender, ValueEventArgs<T> e) {
        var proxy = GetProxy(e.GetValue());
        proxy.SetState(SaveState.Updated);
        if (TryGetDisplayName(e.GetValue(), out String identifier)) {
            proxy.SetIdentifier(identifier);
        }
        SaveOrUpdateAssociations(e.GetValue(), proxy);
    }
    #endregion
    #region ObjectSaved
    /// <summary>
    /// Same steps as OnObjectDeleted, marking the record Saved.
    /// </summary>
    protected virtual void OnObjectSaved(object sender, ValueEventArgs<T> e) {
        var proxy = GetProxy(e.GetValue());
        proxy.SetState(SaveState.Saved);
        if (TryGetDisplayName(e.GetValue(), out String identifier)) {
            proxy.SetIdentifier(identifier);
        }
        SaveOrUpdateAssociations(e.GetValue(), proxy);
    }
    #endregion
    #endregion
    #endregion
    #region SaveOrUpdateAssociations
    /// <summary>
    /// Objects sharing a TemporaryKey share one record; a null object fails on the TemporaryKey
    /// read.
    /// </summary>
    private ChangeRecord<T> GetProxy(T obj) {
        if (!_proxiesInternal.TryGetValue(obj.TemporaryKey, out ChangeRecord<T> proxy)) {
            proxy = new ChangeRecord<T>(obj);
            _proxiesInternal.Add(obj.TemporaryKey, proxy);
        }
        return proxy;
    }
    /// <summary>
    /// The first pass writes changes of the object's own members except aliased ones. The second
    /// pass follows each alias to its associated object and writes that object's changes under the
    /// alias name.
    /// </summary>
    private void SaveOrUpdateAssociations(T obj, ChangeRecord<T> proxy) {
        var classInfo = obj.ClassInfo;
        foreach (XPMemberInfo xpMemberInfo in classInfo.Members) {
            if (_associationAdapterIdentifiers.ContainsKey(xpMemberInfo.Name)) {
                continue;
            }
            if (!ShouldSkipMember(obj, xpMemberInfo)) {
                SaveOrUpdateAssociatedProperty(obj, xpMemberInfo, proxy.GetOldValues());
            }
        }
        foreach (var associationData in _associationAdapterIdentifiers) {
            // A null value or one that is not a PersistentBase yields no nested entry for that
            // alias.
            if (!(classInfo.GetMember(associationData.Key).GetValue(obj) is PersistentBase association)) {
                continue;
            }
            // Aliased changes go into the record's new-values collection, while direct member
            // changes go into its old-values dictionary.
            var newValues = proxy.GetNewValues().GetFromDictionaryOrAdd(associationData.Key);
            foreach (XPMemberInfo associationMemberInfo in association.ClassInfo.Members) {
                // The member named by the alias value is excluded here, as are members
                // ShouldSkipMember rejects.
                if (associationData.Value != associationMemberInfo.Name && !ShouldSkipMember(association, associationMemberInfo)) {
                    SaveOrUpdateAssociatedProperty(association, associationMemberInfo, newValues);
                }
            }
        }
    }
    public bool ShouldSkipMember(PersistentBase obj, XPMemberInfo xpMemberInfo) {
        if (!xpMemberInfo.IsPersistent || xpMemberInfo.IsAssociationList || xpMemberInfo.IsAutoGenerate)
            return true;
        return !xpMemberInfo.GetModified(obj) || _allowedXpMemberNames.Contains(xpMemberInfo.Name);
    }
    /// <summary>
    /// Writing by indexer replaces any earlier entry for the member name. The record therefore
    /// holds the latest old/current pair rather than one per event.
    /// </summary>
    private static void SaveOrUpdateAssociatedProperty(PersistentBase obj, XPMemberInfo xpMemberInfo, Dictionary<string, ValueChange> valueChanges) {
        var oldValue = xpMemberInfo.GetOldValue(obj);
        var value = xpMemberInfo.GetValue(obj);
        var valueChange = new ValueChange(oldValue, value);
        valueChanges[xpMemberInfo.Name] = valueChange;
    }
    #endregion

    /// <summary>
    /// Dictionary.Add throws on a member name that is already aliased. Call this before the events
    /// that should see the alias, because aliased members are left out of the direct pass.
    /// </summary>
    public void AddMemberAlias(string memberName, string associationObjectAdapterIdentifier) => _associationAdapterIdentifiers.Add(memberName, associationObjectAdapterIdentifier);
    #region ManyAssociated
    /// <summary>
    /// Defines an association between the tracked object and an associated object.
    /// </summary>
    public void AddAssociation<AssociationT>(T obj, string associationKey, string associationAdapterIdentifier, IObjectEvents<AssociationT> associationAdapter) where AssociationT : ModelObjectBase {
        // A record is created if none exists yet. Adding the same associationKey twice for one
        // object throws from the dictionary Add.
        var proxy = GetProxy(obj);
        // The relay receives this tracker along with the object and the associated adapter.
        var manyToOneAdapter = new ParentChangeRelay<T, AssociationT>(obj, this, associationAdapterIdentifier, associationAdapter);
        proxy.GetAssociations().Add(associationKey, manyToOneAdapter);
    }
    public void RemoveAssociation(T obj, string associationKey) {
        // If the object has no record, nothing happens and no record is created.
        if (_proxiesInternal.TryGetValue(obj.TemporaryKey, out ChangeRecord<T> proxy))
            proxy.GetAssociations().Remove(associationKey);
    }
    #endregion

    /// <summary>
    /// Converts a value to its display representation.
    /// </summary>
    protected object ToDisplayValue(object value) {
        // Null and strings pass through unchanged.
        if (value == null)
            return value;
        if (value is String)
            return value;
        var type = value.GetType();
        // Primitive types such as int, double and bool pass through. Decimal is not primitive and
        // falls to ToString, so 1.5m becomes "1.5" in the current culture.
        if (type.IsPrimitive)
            return value;
        // Enums are shown by their cached display text.
        if (type.IsEnum) {
            return EnumDisplayCache.GetDisplay((Enum)value).Display;
        }
        // Model objects become their identifier, or an empty string when building one fails.
        if (typeof(ModelObjectBase).IsAssignableFrom(type)) {
            var entity = (ModelObjectBase)value;
            if (TryGetDisplayName(entity, out String identifier)) {
                return identifier;
            }
            return string.Empty;
        }
        return value.ToString();
    }
    /// <summary>
    /// Tries to build a readable name for the given object.
    /// </summary>
    protected bool TryGetDisplayName(ModelObjectBase modelObject, out String identifier) {
        // Any exception from ObjectToIdentifier is swallowed, for example a null referenced object
        // or an InvalidEnumException. The method then reports false with a null identifier.
        try {
            identifier = ObjectToIdentifier(modelObject);
            return true;
        } catch (Exception) {
            identifier = null;
            return false;
        }
    }

    /// <summary>
    /// Checks run in order and the first matching type wins, so a subclass of an earlier listed
    /// type never reaches a later check. Unlisted types fall back to ToString.
    /// </summary>
    private string ObjectToIdentifier(ModelObjectBase modelObject) {
        var type = modelObject.GetType();
        if (typeof(UserObject).IsAssignableFrom(type))
            return ((UserObject)modelObject).Name;
        if (typeof(LayoutObject).IsAssignableFrom(type))
            return ((LayoutObject)modelObject).Name;
        if (typeof(LayoutCategoryObject).IsAssignableFrom(type))
            return ((LayoutCategoryObject)modelObject).Identifier;

        if (typeof(AccountObject).IsAssignableFrom(type)) {
            var accountObject = (AccountObject)modelObject;
            // Gives "Name (Code)", for example "Savings (EUR)"; a null CurrencyObject throws and
            // is caught by TryGetDisplayName.
            return accountObject.Name + " (" + accountObject.CurrencyObject.Code + ")";
        }

        if (typeof(AccountTransactionObject).IsAssignableFrom(type)) {
            var accountTransactionObject = (AccountTransactionObject)modelObject;
            // Debit is worded as a deposit and Credit as a credit; any other value throws.
            if (accountTransactionObject.AccountTransactionType == AccountTransactionType.Debit)
                return $"Deposit of {accountTransactionObject.Amount} on {accountTransactionObject.AccountObject.Name} on {accountTransactionObject.TransactionDate}";
            if (accountTransactionObject.AccountTransactionType == AccountTransactionType.Credit)
                return $"Credit of {accountTransactionObject.Amount} on {accountTransactionObject.AccountObject.Name} on {accountTransactionObject.TransactionDate}";
            throw new InvalidEnumException(accountTransactionObject.AccountTransactionType, nameof(accountTransactionObject.AccountTransactionType));
        }

        if (typeof(PayoutObject).IsAssignableFrom(type)) {
            var payoutObject = (PayoutObject)modelObject;
            return $"Payout of {payoutObject.Amount} on {payoutObject.AccountObject.Name}";
        }

        if (typeof(CurrencyObject).IsAssignableFrom(type)) {
            var currencyObject = (CurrencyObject)modelObject;
            return currencyObject.Name + " (" + currencyObject.Code + ")";
        }
        if (typeof(CurrencyConversionRateObject).IsAssignableFrom(type)) {
            var currencyConversionRateObject = (CurrencyConversionRateObject)modelObject;
            // Builds "SOURCE => TARGET = rate", with string.Empty passed as the fallback for each
            // side's currency code.
            return $"{ChainExtensions.SelectOrFallback(ChainExtensions.SelectOrDefault(currencyConversionRateObject, key => key.SourceCurrencyObject), key => key.Code, string.Empty)} " +
                $"=> {ChainExtensions.SelectOrFallback(ChainExtensions.SelectOrDefault(currencyConversionRateObject, key => key.TargetCurrencyObject), key => key.Code, string.Empty)} " +
                $"= {currencyConversionRateObject.ConversionRate}";
        }
        if (typeof(TickerBaseObject).IsAssignableFrom(type))
            return ((TickerBaseObject)modelObject).Symbol;
        if (typeof(MarketObject).IsAssignableFrom(type)) {
            var marketObject = (MarketObject)modelObject;
            // Ordinary markets add the currency code, FX markets show the name alone, and any
            // other type throws.
            if (marketObject.MarketType == MarketType.Ordinary)
                return marketObject.Name + " (" + marketObject.CurrencyObject.Code + ")";
            if (marketObject.MarketType == MarketType.FX)
                return marketObject.Name;
            throw new InvalidEnumException(marketObject.MarketType, nameof(marketObject.MarketType));
        }
        if (typeof(MarketTradingHoursTemplateObject).IsAssignableFrom(type))
            return ((MarketTradingHoursTemplateObject)modelObject).Name;
        if (typeof(MarketTradingHoursPeriodObject).IsAssignableFrom(type)) {
            var marketBusinessHoursPeriodObject = (MarketTradingHoursPeriodObject)modelObject;
            return $"{marketBusinessHoursPeriodObject.StartDayOfWeek}, {marketBusinessHoursPeriodObject.StartTime} - {marketBusinessHoursPeriodObject.EndDayOfWeek}, {marketBusinessHoursPeriodObject.EndTime}";
        }
        if (typeof(BrokerageFormulaObject).IsAssignableFrom(type))
            return ((BrokerageFormulaObject)modelObject).Name;
        if (typeof(TradeExpenseFormulaObject).IsAssignableFrom(type))
            return ((TradeExpenseFormulaObject)modelObject).Name;
        if (typeof(TradingNote.TradingNoteObject).IsAssignableFrom(type))
            return ((TradingNote.TradingNoteObject)modelObject).Title;
        if (typeof(FormulaModel.TestingDataSetObject).IsAssignableFrom(type))
            return ((FormulaModel.TestingDataSetObject)modelObject).Name;
        if (typeof(FormulaModel.FormulaObject).IsAssignableFrom(type))
            return ((FormulaModel.FormulaObject)modelObject).Name;
        if (typeof(FormulaModel.ParameterBaseObject).IsAssignableFrom(type))
            return ((FormulaModel.ParameterBaseObject)modelObject).Name;
        if (typeof(FormulaModel.IncludeObject).IsAssignableFrom(type))
            return ((FormulaModel.IncludeObject)modelObject).Name;
        if (typeof(InstrumentFormulaObject).IsAssignableFrom(type))
            return ((InstrumentFormulaObject)modelObject).Name;
        if (typeof(OutputFieldFormulaObject).IsAssignableFrom(type))
            return ((OutputFieldFormulaObject)modelObject).Name;

        if (typeof(ImportTransaction.CsvDataTemplateObject).IsAssignableFrom(type))
            return ((ImportTransaction.CsvDataTemplateObject)modelObject).Name;
        if (typeof(ImportTransaction.CsvDataColumnObject).IsAssignableFrom(type)) {
            var csvColumn = (ImportTransaction.CsvDataColumnObject)modelObject;
            // A column shown by name gives "ColumnName (field type)"; one shown by index 3 gives
            // "3 (field type)".
            var fieldType = EnumDisplayCache.GetDisplay(csvColumn.FieldType).Display;
            if (csvColumn.UseColumnName)
                return $"{csvColumn.ColumnName} ({fieldType})";
            return $"{csvColumn.ColumnIndex} ({fieldType})";
        }
        if (typeof(TradeGroupObject).IsAssignableFrom(type))
            return ((TradeGroupObject)modelObject).Name;
        if (typeof(TradeGroupUnionObject).IsAssignableFrom(type))
            return ((TradeGroupUnionObject)modelObject).Name;
        if (typeof(WatchListObject).IsAssignableFrom(type))
            return ((WatchListObject)modelObject).Name;
        if (typeof(SymbolObject).IsAssignableFrom(type))
            return ((SymbolObject)modelObject).TickerSymbol;
        if (typeof(CustomGridObject).IsAssignableFrom(type))
            return ((CustomGridObject)modelObject).Name;
        if (typeof(CustomGridColumnObject).IsAssignableFrom(type)) {
            var customGridObjectColumn = (CustomGridColumnObject)modelObject;
            return customGridObjectColumn.Name;
        }
        if (typeof(CurrencyConversionMapObject).IsAssignableFrom(type)) {
            var currencyConversionMapObject = (CurrencyConversionMapObject)modelObject;
            return $"{currencyConversionMapObject.SourceCurrencyObject.Code}/{currencyConversionMapObject.TargetCurrencyObject.Code}";
        }
        if (typeof(AlertObject).IsAssignableFrom(type))
            return ((AlertObject)modelObject).Name;
        if (typeof(OpenTradeBaseObject).IsAssignableFrom(type)) {
            var openTradeObject = (OpenTradeBaseObject)modelObject;
            // Numbers are formatted with the culture named by the ticker's currency.
            var numberFormatInfo = CultureHelper.GetCultureOrDefault(openTradeObject.TickerBaseObject.CurrencyObject.CultureName);
            // The price pattern is built from the currency's DisplayPrecision. A precision of 2
            // gives "0.00".
            var priceFormat = $"0.{new String('0', openTradeObject.TickerBaseObject.CurrencyObject.DisplayPrecision)}";
            // The quantity is argument 2, and it appears only through placeholders that this
            // inserted pattern itself contains.
            var quantityFormat = AppSettingsStore.Instance.UserGeneralSettings.GetTradeQuantityValueDisplayFormatString(2);
            // Double braces keep {0}, {1}, {3} and {4} as placeholders, while the quantity pattern
            // is inserted directly and the price pattern formats {4}.
            var format = $"Open {{0}} {{1}} {quantityFormat} {{3}} @ {{4:{priceFormat}}}";
            // Position and instrument display texts are lower-cased. With a precision of 2 and a
            // quantity pattern of "{2:0}", 100 units at 12.5 read "Open <position> <instrument>
            // 100 <symbol> @ 12.50".
            return String.Format(numberFormatInfo, format, EnumDisplayCache.GetDisplay(openTradeObject.PositionType).Display.ToLower(), EnumDisplayCache.GetDisplay(openTradeObject.InstrumentType).Display.ToLower(), openTradeObject.OriginalOpenTradeQuantityObject.Quantity, openTradeObject.TickerBaseObject.Symbol, openTradeObject.OriginalOpenTradeQuantityObject.Price);
        }
        if (typeof(CloseTradeBaseObject).IsAssignableFrom(type)) {
            var closeTradeObject = (CloseTradeBaseObject)modelObject;
            var numberFormatInfo = CultureHelper.GetCultureOrDefault(closeTradeObject.TickerBaseObject.CurrencyObject.CultureName);
            var quantityFormat = AppSettingsStore.Instance.UserGeneralSettings.GetTradeQuantityValueDisplayFormatString(2);
            var priceFormat = $"0.{new String('0', closeTradeObject.TickerBaseObject.CurrencyObject.DisplayPrecision)}";
            var format = $"Close {{0}} {{1}} {quantityFormat} {{3}} @ {{4:{priceFormat}}}";
            // The position type comes from the first open trade, the quantity is the sum over all
            // close quantities (0 when there are none), and the price is the close price.
            return String.Format(numberFormatInfo, format, EnumDisplayCache.GetDisplay(closeTradeObject.FirstOpenTradeBaseObject.PositionType).Display.ToLower(), EnumDisplayCache.GetDisplay(closeTradeObject.InstrumentType).Display.ToLower(), closeTradeObject.CloseTradeQuantityObjects.Sum(x => x.Quantity), closeTradeObject.TickerBaseObject.Symbol, closeTradeObject.Price);
        }
        if (typeof(TradeExpenseObject).IsAssignableFrom(type))
            return ((TradeExpenseObject)modelObject).Name;
        if (typeof(IncomeBaseObject).IsAssignableFrom(type)) {
            var incomeBaseObject = (IncomeBaseObject)modelObject;
            // Shows the rate per unit, the payment date and the stock ticker symbol.
            return $"Income of {incomeBaseObject.RatePerUnit} paid on {incomeBaseObject.IncomePaymentDate} for {incomeBaseObject.StockTickerObject.Symbol}";
        }

        // Any type not matched above uses its own ToString.
        return modelObject.ToString();
    }
    #endregion
    #region Abstract Methods
    /// <summary>
    /// Called during a reset before deleted records are removed and the others reset, so the
    /// derived class still sees every record with its gathered values.
    /// </summary>
    protected abstract void OnCommitted();
    public abstract void Register(T obj);
    #endregion
}
