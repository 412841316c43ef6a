using System;

public sealed class FilterCriteria
{
    public readonly string Key;
    public string Title;
    public string Note;
    public int? StartNumber;
    public int? EndNumber;
    public DateTime? Date;
    public int? Count;
    public int? Limit;
    public bool? Flag;
    public bool? Enabled;
    public string Code;
    public bool IsActive;

    public FilterCriteria(string key)
    {
        Key = key;
    }

    /// <summary>
    /// Only the nullable fields count. Title, Note, Code and IsActive are ignored, so criteria with
    /// only text set report no value.
    /// </summary>
    public bool HasAnyValue()
    {
        return StartNumber.HasValue
            || EndNumber.HasValue
            || Date.HasValue
            || Count.HasValue
            || Limit.HasValue
            || Flag.HasValue
            || Enabled.HasValue;
    }
}
