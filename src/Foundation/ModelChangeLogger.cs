using System.Collections.Generic;
using System.Text;
using log4net;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Watches the objects of one collection for a user and, when the unit of work commits, writes
/// each saved, updated or deleted object with its changed values to the change log.
/// </summary>
public sealed class ModelChangeLogger<T> : ChangeTracker<T> where T : ModelObjectBase
{
    private static readonly ILog changeLog = LogManager.GetLogger(typeof(ModelChangeLogger<T>));

    private readonly UserObject user;
    private readonly bool isReadOnly;
    private readonly string description;

    public ModelChangeLogger(UserObject user, bool isReadOnly, string description, IObjectEvents<T> objectEvents)
        : base(description, objectEvents)
    {
        this.user = user;
        this.isReadOnly = isReadOnly;
        this.description = description;
    }

    public UserObject GetUser() => user;

    public bool IsReadOnly() => isReadOnly;

    public string GetDescription() => description;

    /// <summary>
    /// Records obj as updated, with the members it has changed so far.
    /// </summary>
    public override void Register(T obj)
    {
        OnObjectUpdated(this, new ValueEventArgs<T>(obj));
    }

    /// <summary>
    /// Runs before the records are reset, so every pending change is still there to be written.
    /// </summary>
    protected override void OnCommitted()
    {
        foreach (ChangeRecord<T> record in GetPendingChanges().Values)
        {
            if (record.GetState() == SaveState.None)
                continue;
            changeLog.Info(FormatRecord(record));
        }
    }

    private string FormatRecord(ChangeRecord<T> record)
    {
        var text = new StringBuilder();
        text.Append(user != null ? user.Name : string.Empty)
            .Append(": ").Append(GetCollectionName())
            .Append(": ").Append(record.GetState())
            .Append(' ').Append(record.GetIdentifier());
        // A deleted object is written by name only; the others with each changed value.
        if (record.GetState() == SaveState.Deleted)
            return text.ToString();
        foreach (KeyValuePair<string, ValueChange> change in record.GetOldValues())
            AppendChange(text, change.Key, change.Value);
        foreach (KeyValuePair<string, Dictionary<string, ValueChange>> member in record.GetNewValues())
            foreach (KeyValuePair<string, ValueChange> change in member.Value)
                AppendChange(text, member.Key + "." + change.Key, change.Value);
        return text.ToString();
    }

    private void AppendChange(StringBuilder text, string name, ValueChange change)
    {
        text.Append("; ").Append(name).Append(": ")
            .Append(ToDisplayValue(change.PreviousValue)).Append(" -> ").Append(ToDisplayValue(change.CurrentValue));
    }
}
