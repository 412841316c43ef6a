/*
 * Holds one set of attributes in one of two styles: a Value with an included flag, or a franked
 * and unfranked pair, plus optional credit and exempt flags, where null means the attribute is
 * absent. FromPayload reads these attributes from a FormulaExpression's properties and rejects
 * payloads that mix the two styles. ToPayload does the reverse by building a fresh expression with
 * one property per attribute. Each property ToPayload defines is itself wrapped in an AttributeSet
 * whose three flags are true.
 */
using System;

public partial class AttributeSet {
    
    private FormulaValue franked;
    
    private FormulaValue unfranked;
    
    /// <summary>
    /// The three flags are tri-state: null means the attribute was never given, which differs from
    /// an explicit false.
    /// </summary>
    private System.Nullable<bool> creditFlag;
    
    private System.Nullable<bool> isIncluded;
    
    private System.Nullable<bool> isExempt;
    
    /// <summary>
    /// Backing field for the virtual Value property, which holds the value-style amount.
    /// </summary>
    private FormulaValue amount;

    public AttributeSet() {
    }
    
    /// <summary>
    /// Builds the value style. The franked and unfranked fields stay null, so HasAmount is false
    /// for sets made here.
    /// </summary>
    public AttributeSet(FormulaValue value, System.Nullable<bool> isIncluded, System.Nullable<bool> creditFlag, System.Nullable<bool> isExempt) {
        this.Value = value;
        this.SetIsIncluded(isIncluded);
        this.SetCreditFlag(creditFlag);
        this.SetIsExempt(isExempt);
    }
    
    /// <summary>
    /// Builds the franked and unfranked style. Value and isIncluded stay null, so HasAnyValue is
    /// false unless they are set later.
    /// </summary>
    public AttributeSet(FormulaValue franked, FormulaValue unfranked, System.Nullable<bool> creditFlag = default(bool?), System.Nullable<bool> isExempt = default(bool?)) {
        this.SetFranked(franked);
        this.SetUnfranked(unfranked);
        this.SetCreditFlag(creditFlag);
        this.SetIsExempt(isExempt);
    }
    
    /// <summary>
    /// Copies every field. The FormulaValue references are shared with the source, not duplicated.
    /// </summary>
    public AttributeSet(AttributeSet source) {
        this.SetFranked(source.GetFranked());
        this.SetUnfranked(source.GetUnfranked());
        this.Value = source.Value;
        this.SetCreditFlag(source.GetCreditFlag());
        this.SetIsExempt(source.GetIsExempt());
        this.SetIsIncluded(source.GetIsIncluded());
    }
    
    /// <summary>
    /// Shared instance with every field null. ToPayload checks for it by reference, so a separately
    /// built set with no fields does not match it.
    /// </summary>
    public static readonly AttributeSet Empty = new AttributeSet();
    
    public FormulaValue GetFranked() {
        return this.franked;
    }
    
    public void SetFranked(FormulaValue value) {
        this.franked = value;
    }
    
    public FormulaValue GetUnfranked() {
        return this.unfranked;
    }
    
    public void SetUnfranked(FormulaValue value) {
        this.unfranked = value;
    }
    
    public System.Nullable<bool> GetCreditFlag() {
        return this.creditFlag;
    }
    
    public void SetCreditFlag(System.Nullable<bool> value) {
        this.creditFlag = value;
    }
    
    public System.Nullable<bool> GetIsIncluded() {
        return this.isIncluded;
    }
    
    public void SetIsIncluded(System.Nullable<bool> value) {
        this.isIncluded = value;
    }
    
    public System.Nullable<bool> GetIsExempt() {
        return this.isExempt;
    }
    
    public void SetIsExempt(System.Nullable<bool> value) {
        this.isExempt = value;
    }
    
    public virtual FormulaValue Value {
        get {
            return this.amount;
        }
        set {
            this.amount = value;
        }
    }
    
    /// <summary>
    /// True when either half of the franked and unfranked pair is set. The flags and Value are not
    /// considered.
    /// </summary>
    public bool HasAmount() {
        if (!(this.GetFranked() == null)) {
            return true;
        }
        if (!(this.GetUnfranked() == null)) {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// True when isIncluded has a value (even false) or Value is non-null.
    /// </summary>
    public bool HasAnyValue() {
        if ((this.GetIsIncluded() == null)) {
            if ((this.Value == null)) {
                return false;
            }
        }
        return true;
    }
    
    /// <summary>
    /// Checks both styles. A set holding only the credit or exempt flag still counts as empty.
    /// </summary>
    public bool IsEmpty() {
        if (this.HasAnyValue()) {
            return false;
        }
        return !this.HasAmount();
    }
    
    /// <summary>
    /// When the target is FormulaValue, a null amount falls back to DefaultSettings.DefaultMode.
    /// Otherwise the amount is unwrapped with ToObject. A null stays null, a result already of the
    /// target type is returned as is, and any other type goes through the context's converter with
    /// the invariant culture.
    /// </summary>
    protected static object ConvertAmount(Context context, FormulaValue amount, System.Type targetType) {
        object result;
        if ((targetType == typeof(FormulaValue))) {
            result = (amount != null ? amount : DefaultSettings.DefaultMode);
        }
        else {
            result = amount?.ToObject();
            if ((result != null)) {
                if ((result.GetType() != targetType)) {
                    result = context.GetTypeConverter().Convert(result, targetType, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }
        return result;
    }
    
    public static AttributeSet FromPayload(Context context, FormulaValue payload) {
        // The TryCast callback throws, so a payload that is not a FormulaExpression ends with a
        // type error.
        FormulaExpression expression = payload.TryCast<FormulaExpression>(new System.Action<FormulaValue>(rejected => {
            throw new ErrorDetailException(context.GetTypeError());
        }));
        bool hasValue = expression.HasProperty(ResourceStrings.Lookup(-467419778));
        bool hasFranked = expression.HasProperty(ResourceStrings.Lookup(-467420173));
        bool hasUnfranked = expression.HasProperty(ResourceStrings.Lookup(-467420279));
        // A property from the value style, either the value or the included flag, may not appear
        // together with either franked property.
        if ((hasValue || expression.HasProperty(ResourceStrings.Lookup(-467419894)))) {
            if ((hasFranked || hasUnfranked)) {
                throw new ErrorDetailException(context.GetTypeError());
            }
        }
        // The flags are set only when their property exists, so an absent property stays null
        // rather than false.
        AttributeSet result = new AttributeSet();
        if (expression.HasProperty(ResourceStrings.Lookup(-467419899))) {
            result.SetCreditFlag(new System.Nullable<bool>(FormulaTypeConversion.ToBoolean(expression.GetProperty(ResourceStrings.Lookup(-467419899)))));
        }
        if (expression.HasProperty(ResourceStrings.Lookup(-467419862))) {
            result.SetIsExempt(new System.Nullable<bool>(FormulaTypeConversion.ToBoolean(expression.GetProperty(ResourceStrings.Lookup(-467419862)))));
        }
        if (hasValue) {
            FormulaValue value = expression.GetProperty(ResourceStrings.Lookup(-467419778));
            result.Value = value;
        }
        if (expression.HasProperty(ResourceStrings.Lookup(-467419894))) {
            result.SetIsIncluded(new System.Nullable<bool>(FormulaTypeConversion.ToBoolean(expression.GetProperty(ResourceStrings.Lookup(-467419894)))));
        }
        if (hasFranked) {
            FormulaValue franked = expression.GetProperty(ResourceStrings.Lookup(-467420173));
            // A franked property must be FormulaValue.Undefined (checked by reference) or
            // something callable as IFunctionInvoker.
            if ((!ReferenceEquals(franked, FormulaValue.Undefined) && !franked.Is<IFunctionInvoker>())) {
                throw new ErrorDetailException(context.GetTypeError());
            }
            result.SetFranked(franked);
        }
        if (hasUnfranked) {
            FormulaValue unfranked = expression.GetProperty(ResourceStrings.Lookup(-467420279));
            // The unfranked property passes only if it is the StoreDefaults.DefaultSortOrder
            // instance or an IFunctionInvoker.
            if ((!ReferenceEquals(unfranked, StoreDefaults.DefaultSortOrder) && !unfranked.Is<IFunctionInvoker>())) {
                throw new ErrorDetailException(context.GetTypeError());
            }
            result.SetUnfranked(unfranked);
        }
        // A second guard on the finished result: a set franked value may not sit beside a Value or
        // an isIncluded flag.
        if ((result.GetFranked() != null)) {
            if (((result.Value != null) 
                        || result.GetIsIncluded().HasValue)) {
                throw new ErrorDetailException(context.GetTypeError());
            }
        }
        return result;
    }
    
    public static FormulaValue ToPayload(Context context, AttributeSet attributes) {
        // Reference check against the shared Empty instance, which maps to the DefaultSortOrder
        // sentinel instead of an expression.
        if ((attributes == Empty)) {
            return StoreDefaults.DefaultSortOrder;
        }
        FormulaExpression expression = context.GetObjectFactory().Construct(FormulaArguments.Empty);
        // The value style wins whenever HasAnyValue is true, even if the franked fields are also
        // set. For example, Value null with isIncluded false still takes this branch and writes
        // DefaultSortOrder as the value and false as the included flag.
        if (attributes.HasAnyValue()) {
            expression.DefineOwnProperty(ResourceStrings.Lookup(-467419778), new AttributeSet((attributes.Value != null ? attributes.Value : StoreDefaults.DefaultSortOrder), new System.Nullable<bool>(true), new System.Nullable<bool>(true), new System.Nullable<bool>(true)), false);
            bool isIncluded = attributes.GetIsIncluded() ?? false;
            expression.DefineOwnProperty(ResourceStrings.Lookup(-467419894), new AttributeSet((FormulaValue)isIncluded, new System.Nullable<bool>(true), new System.Nullable<bool>(true), new System.Nullable<bool>(true)), false);
        }
        else {
            // Missing halves of the pair are written as DefaultSortOrder, so both properties are
            // defined.
            expression.DefineOwnProperty(ResourceStrings.Lookup(-467420173), new AttributeSet((attributes.GetFranked() ?? StoreDefaults.DefaultSortOrder), new System.Nullable<bool>(true), new System.Nullable<bool>(true), new System.Nullable<bool>(true)), false);
            expression.DefineOwnProperty(ResourceStrings.Lookup(-467420279), new AttributeSet((attributes.GetUnfranked() ?? StoreDefaults.DefaultSortOrder), new System.Nullable<bool>(true), new System.Nullable<bool>(true), new System.Nullable<bool>(true)), false);
        }
        // The credit and exempt properties are defined on every non-Empty set, and a null flag is
        // written as false.
        bool creditFlag = attributes.GetCreditFlag() ?? false;
        expression.DefineOwnProperty(ResourceStrings.Lookup(-467419899), new AttributeSet((FormulaValue)creditFlag, new System.Nullable<bool>(true), new System.Nullable<bool>(true), new System.Nullable<bool>(true)), false);
        bool isExempt = attributes.GetIsExempt() ?? false;
        expression.DefineOwnProperty(ResourceStrings.Lookup(-467419862), new AttributeSet((FormulaValue)isExempt, new System.Nullable<bool>(true), new System.Nullable<bool>(true), new System.Nullable<bool>(true)), false);
        return expression;
    }
}
