using System.Collections.Generic;
using PortfolioManager.DatabaseModel;

/// <summary>
/// The pending change of one tracked object: its save state, its display identifier, the old and
/// new values of its own changed members, the changed members of the objects it refers to, and
/// the trackers of its associated child collections.
/// </summary>
public sealed class ChangeRecord<T> where T : ModelObjectBase {
    private readonly T _obj;
    private readonly Dictionary<string, ValueChange> _oldValues;
    private readonly Dictionary<string, Dictionary<string, ValueChange>> _newValues;
    private readonly Dictionary<string, IObjectListSource> _associations;
    private SaveState _state;
    private string _identifier;

    public ChangeRecord(T obj) {
        _obj = obj;
        _oldValues = new Dictionary<string, ValueChange>();
        _newValues = new Dictionary<string, Dictionary<string, ValueChange>>();
        _associations = new Dictionary<string, IObjectListSource>();
        _state = SaveState.None;
    }

    public T GetObject() => _obj;
    public SaveState GetState() => _state;
    public void SetState(SaveState state) => _state = state;
    public string GetIdentifier() => _identifier;
    public void SetIdentifier(string identifier) => _identifier = identifier;
    /// <summary>
    /// Member name to old and new value, for the object's own changed members.
    /// </summary>
    public Dictionary<string, ValueChange> GetOldValues() => _oldValues;
    /// <summary>
    /// Alias member name to the changed members of the object that member refers to.
    /// </summary>
    public Dictionary<string, Dictionary<string, ValueChange>> GetNewValues() => _newValues;
    /// <summary>
    /// Association key to the tracker of the associated child collection.
    /// </summary>
    public Dictionary<string, IObjectListSource> GetAssociations() => _associations;

    /// <summary>
    /// Called after a commit: forgets the recorded state and values. The identifier and the
    /// association trackers stay, as they still describe the object.
    /// </summary>
    public void Reset() {
        _state = SaveState.None;
        _oldValues.Clear();
        _newValues.Clear();
    }
}
