using System;

/// <summary>
/// Identifies who scheduled a background task; the task queue keeps at most one pending task per
/// owner. Owners are equal when their identifiers are.
/// </summary>
public sealed class ScheduleOwner : IEquatable<ScheduleOwner>
{
    private readonly string id;

    public ScheduleOwner(string id)
    {
        this.id = id ?? throw new ArgumentNullException(nameof(id));
    }

    public bool Equals(ScheduleOwner other) => other is not null && string.Equals(id, other.id, StringComparison.Ordinal);

    public override bool Equals(object obj) => Equals(obj as ScheduleOwner);

    public override int GetHashCode() => StringComparer.Ordinal.GetHashCode(id);

    public override string ToString() => id;
}
