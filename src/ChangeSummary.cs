/*
 * Holds a fixed description together with a property-name-to-value map. The map starts empty and
 * is handed out directly, so callers record changes by adding to it in place.
 */
using System;
using System.ComponentModel;

/// <summary>
/// A change can be tracked
/// </summary>
public sealed class ChangeSummary
{
    private readonly String _description;
    /// <summary>
    /// The default string comparer applies, so property names that differ only by case are separate
    /// keys.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<String, Object> _propertyChanges;

    public ChangeSummary(String description)
    {
        this._description = description;
        this._propertyChanges = new System.Collections.Generic.Dictionary<String, Object>();
    }

    public String Description { get { return this._description; } }

    public System.Collections.Generic.Dictionary<String, Object> PropertyChanges { get { return this._propertyChanges; } }
}
