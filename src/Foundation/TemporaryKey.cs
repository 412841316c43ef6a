using System;

/// <summary>
/// Identifies a model object in memory from the moment it is built, before the database has given
/// it an Oid. Two keys are equal when their numbers are.
/// </summary>
public sealed class TemporaryKey : IEquatable<TemporaryKey>
{
    private readonly long id;

    public TemporaryKey(long id)
    {
        this.id = id;
    }

    public bool Equals(TemporaryKey other) => other is not null && other.id == id;

    public override bool Equals(object obj) => Equals(obj as TemporaryKey);

    public override int GetHashCode() => id.GetHashCode();

    public static bool operator ==(TemporaryKey left, TemporaryKey right) => left is null ? right is null : left.Equals(right);

    public static bool operator !=(TemporaryKey left, TemporaryKey right) => !(left == right);

    public override string ToString() => id.ToString();
}
