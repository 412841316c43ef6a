/*
 * Exposes the characters of a string-valued formula source as indexed attributes. SetSource
 * supplies the value, after which numeric keys address single characters and other keys fall
 * through to the base expression's attributes. Enumeration lists the characters first, under keys
 * "0", "1" and so on, followed by the base entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal class StringCharacterSource : FormulaExpression, IExpressionSource
{
    private FormulaValue _source;

    public StringCharacterSource(Context context) : base(context)
    {
    }

    public override string GetName()
    {
        return ResourceStrings.Lookup(-467444749);
    }

    ExpressionDefinition IExpressionSource.GetDefinition()
    {
        return ExpressionDefinition.String;
    }

    FormulaValue IExpressionSource.GetValue()
    {
        return this.GetSource();
    }

    public FormulaValue GetSource()
    {
        return this._source;
    }

    public void SetSource(FormulaValue source)
    {
        this._source = source;
    }

    /// <summary>
    /// An out-of-range index returns Empty instead of throwing: for "ab", index 1 yields "b" and
    /// index 2 yields Empty.
    /// </summary>
    public override AttributeSet Lookup(uint index)
    {
        string text = this.GetSource().AsString();
        if (text.Length <= index)
        {
            return AttributeSet.Empty;
        }
        return new AttributeSet((FormulaValue)text[(int)index].ToString(), false, true, false);
    }

    public override IEnumerable<KeyValuePair<string, AttributeSet>> EnumerateEntries()
    {
        string text = this.GetSource().AsString();
        return text
            .Select((character, position) => new KeyValuePair<string, AttributeSet>(
                position.ToString(),
                new AttributeSet((FormulaValue)character.ToString(), false, true, false)))
            .Concat(base.EnumerateEntries());
    }

    /// <summary>
    /// Keys resolve in this order: one reserved key yields Empty, then a named base attribute wins,
    /// and only after that is the key parsed as a character index.
    /// </summary>
    public override AttributeSet Lookup(string key)
    {
        if (key == ResourceStrings.Lookup(-467444918))
        {
            return AttributeSet.Empty;
        }
        AttributeSet attribute = base.Lookup(key);
        if (!ReferenceEquals(attribute, AttributeSet.Empty))
        {
            return attribute;
        }
        uint index;
        if (!FormulaExpression.TryParseIndex(key, out index))
        {
            return AttributeSet.Empty;
        }
        return this.Lookup(index);
    }
}
