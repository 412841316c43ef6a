using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// An object of the formula language: named properties, each held by an AttributeSet (a value with
/// its writable, enumerable and configurable flags, or a getter and setter), a prototype whose
/// properties it inherits, and an extensible flag. Script functions and the runtime's built-in
/// objects derive from it; those of the runtime also know their Context.
/// </summary>
public class FormulaExpression
{
    private readonly Dictionary<string, AttributeSet> properties = new Dictionary<string, AttributeSet>();

    private readonly Context context;

    private FormulaExpression prototype;

    private bool extensible = true;

    public FormulaExpression()
    {
    }

    public FormulaExpression(Context context)
    {
        this.context = context;
    }

    public Context GetContext()
    {
        return context;
    }

    /// <summary>
    /// The prototype: properties this object does not hold are looked up there.
    /// </summary>
    public FormulaExpression GetParent()
    {
        return prototype;
    }

    public void SetPrototype(FormulaExpression value)
    {
        prototype = value;
    }

    public void SetSource(FormulaExpression value) => SetPrototype(value);

    public void SetSettings(FormulaExpression value) => SetPrototype(value);

    public bool IsExtensible()
    {
        return extensible;
    }

    /// <summary>
    /// An object that is not extensible takes no new properties.
    /// </summary>
    public void SetExtensible(bool value)
    {
        extensible = value;
    }

    public virtual string GetName()
    {
        return "Object";
    }

    public virtual string GetFunctionName()
    {
        return GetName();
    }

    /// <summary>
    /// Runs before the first look at the properties; objects that fill them late do it here.
    /// </summary>
    protected virtual void EnsureLoaded()
    {
    }

    /// <summary>
    /// The object's own property of that name, or AttributeSet.Empty.
    /// </summary>
    public virtual AttributeSet Lookup(string name)
    {
        EnsureLoaded();
        return properties.TryGetValue(name, out var property) ? property : AttributeSet.Empty;
    }

    public virtual AttributeSet Lookup(uint index)
    {
        return Lookup(index.ToString(CultureInfo.InvariantCulture));
    }

    public virtual IEnumerable<KeyValuePair<string, AttributeSet>> EnumerateEntries()
    {
        EnsureLoaded();
        return properties.ToList();
    }

    /// <summary>
    /// The property of that name on the object or along its prototypes, or AttributeSet.Empty.
    /// </summary>
    public static AttributeSet FindEntry(FormulaExpression target, string name)
    {
        for (var current = target; current != null; current = current.GetParent())
        {
            var property = current.Lookup(name);
            if (!ReferenceEquals(property, AttributeSet.Empty))
            {
                return property;
            }
        }
        return AttributeSet.Empty;
    }

    public bool HasEntry(string name)
    {
        return !ReferenceEquals(Lookup(name), AttributeSet.Empty);
    }

    public bool HasProperty(string name)
    {
        return !ReferenceEquals(FindEntry(this, name), AttributeSet.Empty);
    }

    /// <summary>
    /// A property's value: a getter is called with this object; a property no object holds reads
    /// as undefined.
    /// </summary>
    public virtual FormulaValue ResolveName(string name)
    {
        var property = FindEntry(this, name);
        if (ReferenceEquals(property, AttributeSet.Empty))
        {
            return FormulaValue.Undefined;
        }
        if (property.HasAmount())
        {
            var getter = property.GetFranked();
            return getter == null || !getter.Is<IFunctionInvoker>() ? FormulaValue.Undefined : getter.As<IFunctionInvoker>().Invoke(ToFormulaValue(), FormulaArguments.Empty);
        }
        return property.Value ?? FormulaValue.Undefined;
    }

    public virtual FormulaValue ResolveIndex(uint index)
    {
        return ResolveName(index.ToString(CultureInfo.InvariantCulture));
    }

    public FormulaValue GetProperty(string name) => ResolveName(name);

    public FormulaValue GetValue(string name) => ResolveName(name);

    public bool IsDefined(string name) => HasProperty(name);

    /// <summary>
    /// False when the property is read-only (here or inherited), has no setter, or is new on an
    /// object that is not extensible.
    /// </summary>
    public bool CanWrite(string name)
    {
        var own = Lookup(name);
        if (!ReferenceEquals(own, AttributeSet.Empty))
        {
            return own.HasAmount() ? own.GetUnfranked() != null && own.GetUnfranked().Is<IFunctionInvoker>() : own.GetIsIncluded() == true;
        }
        var inherited = GetParent() == null ? AttributeSet.Empty : FindEntry(GetParent(), name);
        if (ReferenceEquals(inherited, AttributeSet.Empty))
        {
            return IsExtensible();
        }
        if (inherited.HasAmount())
        {
            return inherited.GetUnfranked() != null && inherited.GetUnfranked().Is<IFunctionInvoker>();
        }
        return IsExtensible() && inherited.GetIsIncluded() == true;
    }

    /// <summary>
    /// Assigns a property: an own value is replaced, an inherited setter is called, otherwise a
    /// writable, enumerable and configurable property is added. A write that is not allowed throws
    /// the type error when throwOnError is set and is dropped otherwise.
    /// </summary>
    public virtual void SetValue(string name, FormulaValue value, bool throwOnError)
    {
        if (!CanWrite(name))
        {
            if (throwOnError)
            {
                throw new ErrorDetailException(GetContext().GetTypeError());
            }
            return;
        }
        var own = Lookup(name);
        if (own.HasAnyValue())
        {
            TrySetEntry(name, new AttributeSet(value, null, null, null), throwOnError);
            return;
        }
        var property = FindEntry(this, name);
        if (property.HasAmount())
        {
            property.GetUnfranked().As<IFunctionInvoker>().Invoke(ToFormulaValue(), new[] { value });
            return;
        }
        TrySetEntry(name, new AttributeSet(value, true, true, true), throwOnError);
    }

    public void SetParameter(string name, FormulaValue value, bool throwOnError) => SetValue(name, value, throwOnError);

    public virtual void SetValue(uint index, FormulaValue value, bool throwOnError)
    {
        SetValue(index.ToString(CultureInfo.InvariantCulture), value, throwOnError);
    }

    /// <summary>
    /// Defines or changes an own property. A new property needs an extensible object; a property
    /// that is not configurable keeps its flags and, when it is not writable, its value. Flags the
    /// description leaves null stay as they were (false on a new property).
    /// </summary>
    public virtual bool TrySetEntry(string name, AttributeSet descriptor, bool throwOnError)
    {
        var current = Lookup(name);
        if (ReferenceEquals(current, AttributeSet.Empty))
        {
            if (!IsExtensible())
            {
                return Reject(throwOnError);
            }
            properties[name] = descriptor.HasAmount()
                ? new AttributeSet(descriptor.GetFranked(), descriptor.GetUnfranked(), descriptor.GetCreditFlag() ?? false, descriptor.GetIsExempt() ?? false)
                : new AttributeSet(descriptor.Value ?? FormulaValue.Undefined, descriptor.GetIsIncluded() ?? false, descriptor.GetCreditFlag() ?? false, descriptor.GetIsExempt() ?? false);
            return true;
        }
        if (current.GetIsExempt() != true)
        {
            if (descriptor.GetIsExempt() == true || (descriptor.GetCreditFlag().HasValue && descriptor.GetCreditFlag() != current.GetCreditFlag()))
            {
                return Reject(throwOnError);
            }
            if (current.HasAnyValue() && current.GetIsIncluded() != true)
            {
                if (descriptor.GetIsIncluded() == true || descriptor.HasAmount() || (descriptor.Value != null && !FormulaValue.StrictEquals(descriptor.Value, current.Value)))
                {
                    return Reject(throwOnError);
                }
            }
        }
        if (descriptor.HasAmount())
        {
            current.Value = null;
            current.SetIsIncluded(null);
            current.SetFranked(descriptor.GetFranked() ?? current.GetFranked());
            current.SetUnfranked(descriptor.GetUnfranked() ?? current.GetUnfranked());
        }
        else if (descriptor.Value != null || descriptor.GetIsIncluded().HasValue)
        {
            current.SetFranked(null);
            current.SetUnfranked(null);
            current.Value = descriptor.Value ?? current.Value ?? FormulaValue.Undefined;
            current.SetIsIncluded(descriptor.GetIsIncluded() ?? current.GetIsIncluded() ?? false);
        }
        current.SetCreditFlag(descriptor.GetCreditFlag() ?? current.GetCreditFlag());
        current.SetIsExempt(descriptor.GetIsExempt() ?? current.GetIsExempt());
        return true;
    }

    public virtual bool TrySetEntry(uint index, AttributeSet descriptor, bool throwOnError)
    {
        return TrySetEntry(index.ToString(CultureInfo.InvariantCulture), descriptor, throwOnError);
    }

    public bool DefineOwnProperty(string name, AttributeSet descriptor, bool throwOnError) => TrySetEntry(name, descriptor, throwOnError);

    public bool SetAttributes(string name, AttributeSet descriptor, bool throwOnError) => TrySetEntry(name, descriptor, throwOnError);

    public bool AddParameter(string name, AttributeSet descriptor, bool throwOnError) => TrySetEntry(name, descriptor, throwOnError);

    public IEnumerable<KeyValuePair<string, AttributeSet>> GetAttributes() => EnumerateEntries();

    /// <summary>
    /// Deletes an own property; one that is not configurable stays (and throws the type error when
    /// throwOnError is set).
    /// </summary>
    public virtual bool DeleteProperty(string name, bool throwOnError)
    {
        var current = Lookup(name);
        if (ReferenceEquals(current, AttributeSet.Empty))
        {
            return true;
        }
        if (current.GetIsExempt() == true)
        {
            properties.Remove(name);
            return true;
        }
        return Reject(throwOnError);
    }

    public virtual bool DeleteProperty(uint index, bool throwOnError)
    {
        return DeleteProperty(index.ToString(CultureInfo.InvariantCulture), throwOnError);
    }

    private bool Reject(bool throwOnError)
    {
        if (throwOnError)
        {
            throw new ErrorDetailException(GetContext().GetTypeError());
        }
        return false;
    }

    /// <summary>
    /// Adds an own data property as it is, with no checks: the built-ins set themselves up this way.
    /// </summary>
    public void FastAddProperty(string name, FormulaValue value, bool writable, bool enumerable, bool configurable)
    {
        EnsureLoaded();
        properties[name] = new AttributeSet(value, writable, enumerable, configurable);
    }

    public void AddFormulaParameter(string name, FormulaValue value, bool writable, bool enumerable, bool configurable) => FastAddProperty(name, value, writable, enumerable, configurable);

    public void AddProperty(string name, FormulaValue value, bool writable, bool enumerable, bool configurable) => FastAddProperty(name, value, writable, enumerable, configurable);

    public void DefineProperty(string name, FormulaValue value, bool writable, bool enumerable, bool configurable) => FastAddProperty(name, value, writable, enumerable, configurable);

    public void DefineMember(string name, FormulaValue value, bool writable, bool enumerable, bool configurable) => FastAddProperty(name, value, writable, enumerable, configurable);

    public void AddEntry(string name, FormulaValue value, bool writable, bool enumerable, bool configurable) => FastAddProperty(name, value, writable, enumerable, configurable);

    public void AddEntry(uint index, FormulaValue value, bool writable, bool enumerable, bool configurable) => FastAddProperty(index.ToString(CultureInfo.InvariantCulture), value, writable, enumerable, configurable);

    public void SetVariable(string name, FormulaValue value, bool writable, bool enumerable, bool configurable) => FastAddProperty(name, value, writable, enumerable, configurable);

    public void Set(string name, FormulaValue value, bool writable, bool enumerable, bool configurable) => FastAddProperty(name, value, writable, enumerable, configurable);

    /// <summary>
    /// Sets a member the way the formula interpreter assigns one: an own value is replaced, an
    /// inherited setter is called, otherwise a plain property is added.
    /// </summary>
    public virtual void SetMember(string name, FormulaValue value)
    {
        SetValue(name, value, GetContext() != null);
    }

    /// <summary>
    /// The primitive this object stands for: the value of its valueOf or toString function (toString
    /// first when text is asked for). An object with neither gives its text, or the type error when
    /// it belongs to the runtime.
    /// </summary>
    public FormulaValue Evaluate(ConvertOption option)
    {
        var names = option == ConvertOption.Text
            ? new[] { ResourceStrings.Lookup(-467440599), ResourceStrings.Lookup(-467442766) }
            : new[] { ResourceStrings.Lookup(-467442766), ResourceStrings.Lookup(-467440599) };
        foreach (var name in names)
        {
            var function = ResolveName(name);
            if (function.Is<IFunctionInvoker>())
            {
                var result = function.As<IFunctionInvoker>().Invoke(ToFormulaValue(), FormulaArguments.Empty);
                if (result.IsBuiltIn())
                {
                    return result;
                }
            }
        }
        if (GetContext() != null)
        {
            throw new ErrorDetailException(GetContext().GetTypeError());
        }
        return ToString();
    }

    public FormulaValue ToFormulaValue()
    {
        return this;
    }

    public static bool TryParseIndex(string name, out uint index)
    {
        return uint.TryParse(name, NumberStyles.None, CultureInfo.InvariantCulture, out index) && index.ToString(CultureInfo.InvariantCulture) == name;
    }

    public override string ToString()
    {
        return "[object " + GetName() + "]";
    }
}
