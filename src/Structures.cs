/*
 * Seven sealed generic wrappers, each holding one read-only value and comparing by that value, so
 * two wrappers of the same class with equal contents are equal and hash alike. Equality and
 * hashing both use EqualityComparer<T>.Default. Each hash adds the content's hash to a constant
 * specific to its class. ToString either puts a fixed label before the value or formats the value
 * with a format string looked up from resources.
 */
#region

using System.Collections.Generic;

#endregion

internal sealed class TickValueHolder<T>
{
  public TickValueHolder(T tgt) { this.TickValue = tgt; }

  public T TickValue { get; }
  public override bool Equals(object obj)
  {
    // The as cast yields null for a null argument, another class or a different T, so all of these
    // compare unequal without throwing.
    var other = obj as TickValueHolder<T>;
    return other != null &&
           EqualityComparer<T>.Default.Equals(this.TickValue, other.TickValue);
  }

  public override int GetHashCode()
  {
    // The sum wraps silently on overflow in an unchecked context. For example, a content hash of
    // 10 gives 1593801454. A null TickValue hashes to 0 under the default comparer, so the result
    // is the constant itself.
    var hashCode = 1593801444;
    hashCode = hashCode + EqualityComparer<T>.Default.GetHashCode(this.TickValue);
    return hashCode;
  }
  public override string ToString()
  {
    // Produces the fixed prefix MarketClassification: followed by the value's ToString. A null
    // value leaves just the prefix.
    return $"MarketClassification:{this.TickValue}";
  }
}

internal sealed class DescriptionHolder<T>
{
  public DescriptionHolder(T tgt) { this.Description = tgt; }

  public T Description { get; }
  public override bool Equals(object obj)
  {
    var other = obj as DescriptionHolder<T>;
    return other != null && EqualityComparer<T>.Default.Equals(this.Description, other.Description);
  }

  public override int GetHashCode()
  {
    // Same scheme as TickValueHolder with a different constant, so equal contents in the two
    // classes usually hash differently.
    var hashCode = 1521535752;
    hashCode = hashCode + EqualityComparer<T>.Default.GetHashCode(this.Description);
    return hashCode;
  }
  public override string ToString()
  {
    return $"FormulaDescription:{this.Description}";
  }
}

internal sealed class CurrentSuggestionHolder<T>
{
  public CurrentSuggestionHolder(T tgt) { this.CurrentSelectedSuggestion = tgt; }

  public T CurrentSelectedSuggestion { get; }
  public override bool Equals(object obj)
  {
    var other = obj as CurrentSuggestionHolder<T>;
    return other != null &&
           EqualityComparer<T>.Default.Equals(this.CurrentSelectedSuggestion, other.CurrentSelectedSuggestion);
  }

  public override int GetHashCode()
  {
    var hashCode = 192782538;
    hashCode = hashCode + EqualityComparer<T>.Default.GetHashCode(this.CurrentSelectedSuggestion);
    return hashCode;
  }
  public override string ToString()
  {
    // The label NewHolding: is fixed text and does not come from the property name.
    return $"NewHolding:{this.CurrentSelectedSuggestion}";
  }
}

internal sealed class SelectedFunctionInfoHolder<T>
{
  public SelectedFunctionInfoHolder(T tgt)
  {
    this.SelectedFunctionInfo = tgt;
  }

  public T SelectedFunctionInfo { get; }
  public override bool Equals(object obj)
  {
    var other = obj as SelectedFunctionInfoHolder<T>;
    return other != null &&
           EqualityComparer<T>.Default.Equals(this.SelectedFunctionInfo, other.SelectedFunctionInfo);
  }

  public override int GetHashCode()
  {
    // A negative seed works the same way. The sum simply wraps within the int range.
    var hashCode = -65058245;
    hashCode = hashCode + EqualityComparer<T>.Default.GetHashCode(this.SelectedFunctionInfo);
    return hashCode;
  }
  public override string ToString()
  {
    return $"FunctionDefinition:{this.SelectedFunctionInfo}";
  }
}

internal sealed class ValueWrapper15<T>
{
  public ValueWrapper15(T tgt) { this.Value = tgt; }

  public T Value { get; }
  public override bool Equals(object obj)
  {
    var other = obj as ValueWrapper15<T>;
    return other != null && EqualityComparer<T>.Default.Equals(this.Value, other.Value);
  }

  public override int GetHashCode()
  {
    var hashCode = 459062366;
    hashCode = hashCode + EqualityComparer<T>.Default.GetHashCode(this.Value);
    return hashCode;
  }
  public override string ToString()
  {
    // A null provider makes string.Format use the current culture. The value appears only if the
    // looked-up format contains a {0} placeholder.
    return string.Format(null, ResourceStrings.Lookup(-467466186), this.Value);
  }
}

internal sealed class ItemWrapper<T>
{
  public ItemWrapper(T tgt) { this.Item = tgt; }

  public T Item { get; }
  public override bool Equals(object obj)
  {
    var other = obj as ItemWrapper<T>;
    return other != null && EqualityComparer<T>.Default.Equals(this.Item, other.Item);
  }

  public override int GetHashCode()
  {
    var hashCode = 2023837976;
    hashCode = hashCode + EqualityComparer<T>.Default.GetHashCode(this.Item);
    return hashCode;
  }
  public override string ToString()
  {
    // Uses the same resource-based formatting as ValueWrapper15, with its own lookup key.
    return string.Format(null, ResourceStrings.Lookup(-467454380), this.Item);
  }
}

internal sealed class ContentWrapper<T>
{
  public ContentWrapper(T tgt) { this.Content = tgt; }

  public T Content { get; }
  public override bool Equals(object obj)
  {
    var other = obj as ContentWrapper<T>;
    return other != null && EqualityComparer<T>.Default.Equals(this.Content, other.Content);
  }

  public override int GetHashCode()
  {
    var hashCode = -977381068;
    hashCode = hashCode + EqualityComparer<T>.Default.GetHashCode(this.Content);
    return hashCode;
  }
  public override string ToString()
  {
    // Formats the value with its own resource key, in the same way as ValueWrapper15 and
    // ItemWrapper.
    return string.Format(null, ResourceStrings.Lookup(-467459758), this.Content);
  }
}
