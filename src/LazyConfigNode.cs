/*
 * Provides an object whose entries a loader builds the first time any lookup, write or delete
 * runs. The loader adds a count entry and one entry per argument value, then either a function
 * entry or two entries that both hold the thrower. When the node is not read-only, each named
 * index is also mapped into a fallback object whose accessors read and write the settings store
 * under that name. The Lookup, TrySetEntry and DeleteProperty overrides keep the node's own
 * entries and those mappings in step. Index overloads turn the index into an invariant-culture
 * string, so 3 and "3" reach the same entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal sealed class LazyConfigNode : FormulaExpression
{
    private readonly Action<LazyConfigNode> _loader;
    private bool _loaded;
    private bool _readOnly;
    private FormulaExpression _fallback;

    private LazyConfigNode(Context context, Action<LazyConfigNode> loader) : base(context)
    {
        _loaded = false;
        _loader = loader;
    }

    public override string GetName() => ResourceStrings.Lookup(-467440471);

    public bool IsReadOnly()
    {
        return _readOnly;
    }

    public void SetReadOnly(bool readOnly)
    {
        _readOnly = readOnly;
    }

    public FormulaExpression GetFallback()
    {
        return _fallback;
    }

    private void SetFallback(FormulaExpression fallback)
    {
        _fallback = fallback;
    }

    protected override void EnsureLoaded()
    {
        if (_loaded)
            return;

        // The flag is set before the loader runs because the loader calls TrySetEntry on this
        // node, which calls EnsureLoaded again. Setting it first makes that nested call return
        // instead of running the loader a second time.
        _loaded = true;
        _loader(this);
    }

    public static LazyConfigNode Create(Context context, FunctionBase function, string[] names, FormulaValue[] args, SettingsStoreBase store, bool readOnly)
    {
        int length = args.Length;

        var node = new LazyConfigNode(context, self =>
        {
            self.AddEntry(ResourceStrings.Lookup(-467440394), (FormulaValue)length, true, false, true);

            FormulaExpression map = context.GetObjectFactory().Construct(FormulaArguments.EmptyValues);
            var mappedNames = new HashSet<string>();

            // With no arguments, length - 1 is -1, and the uint/int comparison is done as long, so
            // the loop is skipped rather than wrapping around.
            for (uint index = 0; index <= length - 1; index++)
            {
                FormulaValue value = args[index];
                self.AddEntry(index, value, true, true, true);

                // Only indices that have a name are mapped, and the first index with a given name
                // wins: with names a and a, only index 0 maps to store key a.
                if (index < names.Length)
                {
                    string key = names[index];
                    if (!readOnly && !mappedNames.Contains(key))
                    {
                        mappedNames.Add(key);
                        // The accessor goes to the store under key on every read and write rather
                        // than copying the value once.
                        var accessor = new AccessorAttributeSet(context,
                            _ => store.LoadValue(key, false),
                            (_, newValue) => store.StoreValue(key, newValue, true));
                        accessor.SetIsExempt(true);
                        map.TrySetEntry(index, accessor, false);
                    }
                }
            }

            // The fallback is set only when some name was mapped, and read-only nodes never get
            // one, so for them the overrides below just defer to the base type.
            if (mappedNames.Count > 0)
                self.SetFallback(map);

            if (!readOnly)
            {
                self.AddEntry(ResourceStrings.Lookup(-467440509), (FormulaValue)function, true, false, true);
                return;
            }

            // Read-only nodes instead get these two entries, each with the factory's thrower in
            // both function slots and both flags false.
            FunctionBase thrower = context.GetFunctionFactory().GetThrower();
            self.TrySetEntry(ResourceStrings.Lookup(-467440484), new AttributeSet((FormulaValue)thrower, (FormulaValue)thrower, false, false), false);
            self.TrySetEntry(ResourceStrings.Lookup(-467440509), new AttributeSet((FormulaValue)thrower, (FormulaValue)thrower, false, false), false);
        });

        node.SetPrototype(context.GetObjectFactory().GetPrototype());
        node.SetExtensible(true);
        node.SetReadOnly(readOnly);
        return node;
    }

    public override AttributeSet Lookup(uint index)
    {
        EnsureLoaded();
        return Lookup(index.ToString(CultureInfo.InvariantCulture));
    }

    public override AttributeSet Lookup(string name)
    {
        EnsureLoaded();

        // For a mapped name, the value of the node's own descriptor is replaced by the fallback's
        // current value, so reads reflect the store. A name with no entry returns Empty unchanged.
        if (!IsReadOnly() && GetFallback() != null)
        {
            AttributeSet descriptor = base.Lookup(name);
            if (ReferenceEquals(descriptor, AttributeSet.Empty))
                return descriptor;

            if (!ReferenceEquals(GetFallback().Lookup(name), AttributeSet.Empty))
                descriptor.Value = GetFallback().ResolveName(name);

            return descriptor;
        }

        return base.Lookup(name);
    }

    public override void SetValue(uint index, FormulaValue value, bool throwOnError)
    {
        EnsureLoaded();
        SetValue(index.ToString(CultureInfo.InvariantCulture), value, throwOnError);
    }

    public override void SetValue(string name, FormulaValue value, bool throwOnError)
    {
        EnsureLoaded();

        if (!CanWrite(name))
        {
            if (throwOnError)
                throw new ErrorDetailException(GetContext().GetTypeError());
            return;
        }

        AttributeSet current = Lookup(name);
        // An existing entry that has a value is rewritten with a descriptor that carries only the
        // new value, leaving the three flags null.
        if (current.HasAnyValue())
        {
            var descriptor = new AttributeSet(value, default(bool?), default(bool?), default(bool?));
            TrySetEntry(name, descriptor, throwOnError);
            return;
        }

        AttributeSet effective;
        // With no own entry the parent is searched. If the entry found reports HasAmount, its
        // GetUnfranked function is invoked with this node and the value, and no entry is created.
        if (ReferenceEquals(current, AttributeSet.Empty) && GetParent() != null)
            effective = FindEntry(GetParent(), name);
        else
            effective = current;

        if (effective.HasAmount())
        {
            effective.GetUnfranked().As<IFunctionInvoker>().Invoke(ToFormulaValue(), new[] { value });
            return;
        }

        // Otherwise a new entry is created with all three flags set to true.
        var created = new AttributeSet(value, new bool?(true), new bool?(true), new bool?(true));
        TrySetEntry(name, created, throwOnError);
    }

    public override bool TrySetEntry(uint index, AttributeSet descriptor, bool throwOnError)
    {
        EnsureLoaded();
        return TrySetEntry(index.ToString(CultureInfo.InvariantCulture), descriptor, throwOnError);
    }

    public override bool TrySetEntry(string name, AttributeSet descriptor, bool throwOnError)
    {
        EnsureLoaded();

        if (!IsReadOnly() && GetFallback() != null)
        {
            FormulaExpression fallback = GetFallback();
            // The mapping is read before the base write, because the sync below depends on the
            // mapping as it stood before the write.
            bool isMapped = fallback.HasEntry(name);

            if (!base.TrySetEntry(name, descriptor, false))
            {
                if (throwOnError)
                    throw new ErrorDetailException(GetContext().GetTypeError());
            }

            if (isMapped)
            {
                // A descriptor with HasAmount drops the mapping. Otherwise a given value, unless
                // it is the StoreDefaults.DefaultSortOrder instance, is pushed to the store
                // through the fallback, and an IsIncluded of false also drops the mapping.
                if (descriptor.HasAmount())
                {
                    fallback.DeleteProperty(name, false);
                }
                else
                {
                    if (descriptor.Value != null && !ReferenceEquals(descriptor.Value, StoreDefaults.DefaultSortOrder))
                        fallback.SetValue(name, descriptor.Value, throwOnError);

                    if (descriptor.GetIsIncluded().HasValue)
                    {
                        if (!descriptor.GetIsIncluded().Value)
                            fallback.DeleteProperty(name, false);
                    }
                }
            }

            return true;
        }

        return base.TrySetEntry(name, descriptor, throwOnError);
    }

    public override bool DeleteProperty(uint index, bool throwOnError)
    {
        EnsureLoaded();
        return DeleteProperty(index.ToString(CultureInfo.InvariantCulture), throwOnError);
    }

    public override bool DeleteProperty(string name, bool throwOnError)
    {
        EnsureLoaded();

        if (!IsReadOnly() && GetFallback() != null)
        {
            FormulaExpression fallback = GetFallback();
            // The mapping is captured before deletion and is removed only when the base delete
            // succeeded.
            bool isMapped = fallback.HasEntry(name);
            bool removed = base.DeleteProperty(name, throwOnError);

            if (removed)
            {
                if (isMapped)
                    fallback.DeleteProperty(name, false);
            }

            return removed;
        }

        return base.DeleteProperty(name, throwOnError);
    }
}
