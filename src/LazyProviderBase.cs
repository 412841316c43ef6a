/*
 * Holds several building blocks, most of which put off work until first use: a provider base that
 * wraps six factories in DeferredValue fields, two editor view-model bases whose formula lists are
 * built only when first read, an int value box that converts other typed values into an int, and
 * two immutable value holders. Both editors expose save and cancel commands. Save runs a validator
 * and either shows its errors or refreshes the session and closes the view. The alert editor also
 * rebuilds its formula list, by resetting the deferred value whenever the alert type changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Formula.Parameter;
using PortfolioManager.Validation.Validator.DatabaseModel;

/// <summary>
/// Subclasses supply the six factories, and each getter returns the matching DeferredValue's Value,
/// so no factory runs while the constructor does.
/// </summary>
public abstract class LazyProviderBase {
	private readonly DeferredValue<AsyncLoader<IEndOfDayQuote>> cyhList_;
	private readonly DeferredValue<AsyncLoader<IRealtimeQuote>> domList_;
	private readonly DeferredValue<AsyncLoader<IQuoteSnapshot>> ahList_;
	private readonly DeferredValue<Optional<IEndOfDayQuote>> cyhSingle_;
	private readonly DeferredValue<Optional<IRealtimeQuote>> domSingle_;
	private readonly DeferredValue<Optional<IQuoteSnapshot>> ahSingle_;

	public abstract DataSourceInfo CreateSource();

	/// <summary>
	/// Each factory is captured in a lambda rather than called, so building a provider loads
	/// nothing. A null factory only fails when its getter is first used and the delegate is
	/// invoked.
	/// </summary>
	protected LazyProviderBase(Func<AsyncLoader<IEndOfDayQuote>> cyhListFactory, Func<AsyncLoader<IRealtimeQuote>> domListFactory, Func<AsyncLoader<IQuoteSnapshot>> ahListFactory, Func<Optional<IEndOfDayQuote>> cyhSingleFactory, Func<Optional<IRealtimeQuote>> domSingleFactory, Func<Optional<IQuoteSnapshot>> ahSingleFactory) {
		cyhList_ = new DeferredValue<AsyncLoader<IEndOfDayQuote>>(() => cyhListFactory());
		domList_ = new DeferredValue<AsyncLoader<IRealtimeQuote>>(() => domListFactory());
		ahList_ = new DeferredValue<AsyncLoader<IQuoteSnapshot>>(() => ahListFactory());
		cyhSingle_ = new DeferredValue<Optional<IEndOfDayQuote>>(() => cyhSingleFactory());
		domSingle_ = new DeferredValue<Optional<IRealtimeQuote>>(() => domSingleFactory());
		ahSingle_ = new DeferredValue<Optional<IQuoteSnapshot>>(() => ahSingleFactory());
	}

	public AsyncLoader<IEndOfDayQuote> GetCyhListProvider() {return cyhList_.Value;}

	public AsyncLoader<IRealtimeQuote> GetDomListProvider() {return domList_.Value;}

	public AsyncLoader<IQuoteSnapshot> GetAhListProvider() {return ahList_.Value;}

	public Optional<IEndOfDayQuote> GetCyhSingleProvider() {return cyhSingle_.Value;}

	public Optional<IRealtimeQuote> GetDomSingleProvider() {return domSingle_.Value;}

	public Optional<IQuoteSnapshot> GetAhSingleProvider() {return ahSingle_.Value;}
}

internal sealed partial class IntValueBox : TypedValue {
	private int value_;

	/// <summary>
	/// Chains to the parameterless constructor first, then stores the value.
	/// </summary>
	public IntValueBox(int value) : this() {
		value_ = value;
	}

	public int GetIntValue() {return value_;}

	public void SetIntValue(int value) {value_ = value;}

	public override object GetValue() {return GetIntValue();}

	/// <summary>
	/// Wider or floating numeric types are narrowed with explicit casts, and floating values are
	/// truncated toward zero, so 7.9f becomes 7 and -7.9 becomes -7. Anything else goes through
	/// Convert.ToInt32, which returns 0 for null and throws when the value is out of int range or
	/// not convertible.
	/// </summary>
	public override void SetValue(object value) {
		if (value is long) {
			SetIntValue((int)(long)value);
			return;
		}
		if (value is ushort) {
			// A ushort widens implicitly, so its whole 0 to 65535 range fits without a cast.
			SetIntValue((ushort)value);
			return;
		}
		if (value is uint) {
			SetIntValue((int)(uint)value);
			return;
		}
		if (value is ulong) {
			SetIntValue((int)(ulong)value);
			return;
		}
		if (value is float) {
			SetIntValue((int)(float)value);
			return;
		}
		if (value is double) {
			SetIntValue((int)(double)value);
			return;
		}
		SetIntValue(Convert.ToInt32(value));
	}

	/// <summary>
	/// The copy gets both the stored int and the value type.
	/// </summary>
	public override TypedValue Clone() {
		var clone = new IntValueBox();
		clone.SetIntValue(value_);
		clone.SetValueType(GetValueType());
		return clone;
	}

	/// <summary>
	/// Overwrites this box in place from another typed value and returns this same instance, also
	/// taking over the other's value type. The other's type code picks the concrete class to cast
	/// to, and codes not listed throw ArgumentOutOfRangeException.
	/// </summary>
	public override TypedValue Combine(TypedValue other) {
		SetValueType(other.GetValueType());
		switch (other.GetTypeCode()) {
			case ValueTypeCode.SByte:
				SetIntValue(Convert.ToByte(((ByteNumber)other).GetByteNumber()));
				break;
			case ValueTypeCode.Byte:
				SetIntValue(((ByteValue)other).GetByteValue());
				break;
			case ValueTypeCode.UInt:
				SetIntValue(((UIntNumber)other).GetUIntNumber());
				break;
			case ValueTypeCode.Int32:
				SetIntValue(((IntValueBox)other).GetIntValue());
				break;
			case ValueTypeCode.Integer:
				SetIntValue(((IntNumber)other).GetIntNumber());
				break;
			case ValueTypeCode.Short:
				SetIntValue(((ShortNumber)other).GetShortNumber());
				break;
			case ValueTypeCode.Char:
				SetIntValue(Convert.ToInt32(((CharNumber)other).GetCharNumber()));
				break;
			case ValueTypeCode.Enum:
				SetIntValue(Convert.ToInt32(((EnumValueWrapper)other).GetEnumValue()));
				break;
			// Convert.ToInt32 rounds a decimal to the nearest integer with ties to even, so 2.5m
			// gives 2 and 3.5m gives 4. The Single and Double cases cast instead and truncate.
			case ValueTypeCode.Decimal:
				SetIntValue(Convert.ToInt32(((DecimalNumber)other).GetDecimalNumber()));
				break;
			case ValueTypeCode.IntPtr:
				SetIntValue((int)((IntPtrValue)other).GetIntPtrValue());
				break;
			case ValueTypeCode.UIntPtr:
				SetIntValue((int)(uint)((NativeWordValue)other).GetNativeValue());
				break;
			case ValueTypeCode.Single:
				SetIntValue((int)((FloatSetting)other).ReadValue());
				break;
			// Truncates toward zero: 2.9 becomes 2.
			case ValueTypeCode.Double:
				SetIntValue((int)((DoubleValue)other).GetValue4());
				break;
			case ValueTypeCode.UInt64:
				SetIntValue((int)((ULongVariant)other).GetValue2());
				break;
			case ValueTypeCode.UInt32:
				SetIntValue((int)((UInt32Holder)other).ReadValue());
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}

public abstract class PortfolioEditorBase<TView> : PortfolioViewModelBase<TView> where TView : IEditorView {
	private readonly ICommand saveCommand_;
	private readonly ICommand cancelCommand_;
	private readonly DeferredValue<ObservableReadOnlyCollection<FormulaObject>> formulaObjects_;
	private readonly CurrencyConversionMapObject currencyConversionMapObject_;

	public abstract string Title {get;}

	/// <summary>
	/// Save validates the conversion map. With errors it shows them through the view's dialog
	/// service and leaves the view open; otherwise it refreshes the session and closes. Cancel
	/// closes without validating or refreshing.
	/// </summary>
	protected PortfolioEditorBase(TView view, UserSession session, IDataSession dataSession, CurrencyConversionMapObject currencyConversionMapObject) : base(view, session, dataSession, false) {
		currencyConversionMapObject_ = currencyConversionMapObject;
		saveCommand_ = new RelayCommand(() => {
		                                	var validator = new CurrencyConversionMapObjectValidator(CurrencyConversionMapObject);
		                                	if (validator.Errors.HasErrors) EntityValidator.ShowValidationErrors(View.GetDialogService(), validator.Errors); else { Session.GetSession().Refresh(); View.Close(); } }, false);
		cancelCommand_ = new RelayCommand(() => {
		                                  	View.Close(); }, false);
		formulaObjects_ = new DeferredValue<ObservableReadOnlyCollection<FormulaObject>>(CreateFormulaObjects);
	}

	public ICommand SaveCommand {
	get {return saveCommand_;}
	}

	public ICommand CancelCommand {
	get {return cancelCommand_;}
	}

	public ObservableReadOnlyCollection<FormulaObject> FormulaObjects {
	get {return formulaObjects_.Value;}
	}

	/// <summary>
	/// The ticker and currency lists are fetched from the session on every get rather than kept
	/// here.
	/// </summary>
	public ReadOnlyCustomBindingList<CurrencyPairTickerObject> CurrencyPairTickerObjects {
	get {return Session.GetCurrencyPairTickers().GetTickers().DatabaseModelObjectCollection;}
	}

	public ReadOnlyCustomBindingList<CurrencyObject> CurrencyObjects {
	get {return Session.GetTags().GetCurrencyList().DatabaseModelObjectCollection;}
	}

	public CurrencyConversionMapObject CurrencyConversionMapObject {
	get {return currencyConversionMapObject_;}
	}

	/// <summary>
	/// Builds the formula list for the catalog's default amount entry. Nothing in this class resets
	/// formulaObjects_, so the list is built once per editor.
	/// </summary>
	private ObservableReadOnlyCollection<FormulaObject> CreateFormulaObjects() {BaseDomainEntry domainEntry = DomainCatalog.Current().GetDefaultAmountEntry(); return Session.TransactionScopeContext().GetFormulasForGroup(domainEntry);}
}

public sealed class CategorizedValue<T> {
	private readonly string category_;

	private readonly T value_;

	public CategorizedValue(string category, T value) {
		category_ = category;
		value_ = value;
	}

	public string Category {
	get {return category_;}
	}

	public T Value {
	get {return value_;}
	}
}

/// <summary>
/// Immutable time description made from four integer indexes, a date-time and an optional UTC
/// difference. A negative first or third index means that part is absent.
/// </summary>
public sealed class TimeOffsetValue {
	private readonly DateTime dateTime_;

	private readonly bool hasOpenTime_;

	private readonly bool hasCallTime_;

	private readonly TimeSpan utcDifference_;

	private readonly bool hasUtcDifference_;

	private readonly DateTime utcTime_;

	/// <summary>
	/// Without an offset, the difference is set to 25 hours, which lies outside the 12-hour window.
	/// IsShortOffset therefore reports false, and the resolved time stays at the year-1 base value.
	/// </summary>
	public TimeOffsetValue(int openTimeSpan, int closeTimeSpan, int callTimeSpan, int tildeTimeSpan, DateTime dateTime) {
		openTimeSpan_ = openTimeSpan;
		closeTimeSpan_ = closeTimeSpan;
		callTimeSpan_ = callTimeSpan;
		tildeTimeSpan_ = tildeTimeSpan;
		dateTime_ = dateTime;
		// A zero index counts as present; only negative values mean absent.
		hasOpenTime_ = openTimeSpan > -1;
		hasCallTime_ = callTimeSpan > -1;
		utcDifference_ = new TimeSpan(25, 0, 0);
		hasUtcDifference_ = false;
		utcTime_ = new DateTime(1, 1, 1);
	}

	public TimeOffsetValue(int openTimeSpan, int closeTimeSpan, int callTimeSpan, int tildeTimeSpan, DateTime dateTime, TimeSpan utcDifference) {
		openTimeSpan_ = openTimeSpan;
		closeTimeSpan_ = closeTimeSpan;
		callTimeSpan_ = callTimeSpan;
		tildeTimeSpan_ = tildeTimeSpan;
		dateTime_ = dateTime;
		hasOpenTime_ = openTimeSpan > -1;
		hasCallTime_ = callTimeSpan > -1;
		utcDifference_ = utcDifference;
		// Only differences strictly under 12 hours either way count. For example, -5 h qualifies,
		// while exactly 12 h does not and leaves the resolved time at the base value.
		hasUtcDifference_ = Math.Abs(utcDifference.TotalHours) < 12;
		if (!IsShortOffset()) {
			utcTime_ = new DateTime(1, 1, 1);
		} 
		else if (openTimeSpan < 0) {
			TimeSpan timeOfDay = dateTime.TimeOfDay + utcDifference;
			if (timeOfDay < new TimeSpan(0L)) {
				utcTime_ = new DateTime(1, 1, 2) + timeOfDay;
			}
			else {
				utcTime_ = new DateTime(1, 1, 1) + timeOfDay;
			}
		} 
		else {
			// With a first index, the whole date-time is shifted, so the date moves along with the
			// time.
			utcTime_ = dateTime + utcDifference;
		} 
	}

	public int GetFirstIndex() {return openTimeSpan_;}

	public int GetSecondIndex() {return closeTimeSpan_;}

	public int GetThirdIndex() {return callTimeSpan_;}

	public int GetFourthIndex() {return tildeTimeSpan_;}

	public DateTime DateTime {
	get {return dateTime_;}
	}

	public bool HasFirstIndex() {return hasOpenTime_;}

	public bool HasThirdIndex() {return hasCallTime_;}

	public TimeSpan GetOffset() {return utcDifference_;}

	public bool IsShortOffset() {return hasUtcDifference_;}

	public DateTime GetResolvedDateTime() {return utcTime_;}
	/// <summary>
	/// These initializers run before either constructor body, and both constructors then overwrite
	/// all four values.
	/// </summary>
	private readonly int openTimeSpan_ = -1;

	private readonly int closeTimeSpan_ = -1;

	private readonly int callTimeSpan_ = -1;

	private readonly int tildeTimeSpan_ = -1;
}

/// <summary>
/// Same save and cancel flow as the portfolio editor, but the formula list depends on the alert's
/// type and is rebuilt when that type changes.
/// </summary>
public abstract class AlertEditorBase<TView> : PortfolioViewModelBase<TView> where TView : IViewComponent {
	private readonly ICommand saveCommand_;
	private readonly ICommand cancelCommand_;
	private readonly DeferredValue<ObservableReadOnlyCollection<FormulaObject>> formulaObjects_;
	private readonly AlertObject alertObject_;

	public abstract string Title {get;}

	protected AlertEditorBase(TView view, UserSession session, IDataSession dataSession, AlertObject alertObject) : base(view, session, dataSession, false) {
		alertObject_ = alertObject;
		saveCommand_ = new RelayCommand(() => {
		                                	var validator = new AlertObjectValidator(AlertObject, true);
		                                	if (validator.Errors.HasErrors) EntityValidator.ShowValidationErrors(View.GetDialogService(), validator.Errors); else { Session.GetSession().Refresh(); View.Close(); } }, false);
		cancelCommand_ = new RelayCommand(() => {
		                                  	View.Close(); }, false);
		formulaObjects_ = new DeferredValue<ObservableReadOnlyCollection<FormulaObject>>(() => { return CreateFormulaObjects();
		});
		// Subscribing in the constructor means the formula list follows alert type changes from
		// the start.
		SubscribeToPropertyChanges();
	}

	public ICommand SaveCommand {
	get {return saveCommand_;}
	}

	public ICommand CancelCommand {
	get {return cancelCommand_;}
	}

	public ObservableReadOnlyCollection<FormulaObject> FormulaObjects {
	get {return formulaObjects_.Value;}
	}

	public AlertObject AlertObject {
	get {return alertObject_;}
	}

	/// <summary>
	/// When AlertObject.AlertType changes, the deferred formula list is reset so the next
	/// FormulaObjects read rebuilds it for the new type. FormulaObjects is passed in as the value
	/// tied to that change.
	/// </summary>
	private void SubscribeToPropertyChanges() {
		GetPropertyChangedLinks()
		 .SubscribeLazy<AlertEditorBase<TView>, AlertType, ObservableReadOnlyCollection<FormulaObject>>(this, editor => editor.AlertObject.AlertType, () => { formulaObjects_.Reset(); }, () => FormulaObjects);
	}

	/// <summary>
	/// Reads AlertType at build time, so the list matches the type that was current when the
	/// deferred value was last filled.
	/// </summary>
	private ObservableReadOnlyCollection<FormulaObject> CreateFormulaObjects() {BaseDomainEntry domainEntry = DomainCatalog.Current().GetEntryForAlertType(AlertObject.AlertType); return Session.TransactionScopeContext().GetFormulasForGroup(domainEntry);}
}
