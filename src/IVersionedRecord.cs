/*
 * Versioned record type with an identifier, version, length, per-item timestamp, and binary
 * serialize and deserialize.
 */
using System;

public interface IVersionedRecord<T0> {
    Guid GetIdentifier();
    Version Version { get; }
    long GetLength();
    DateTime GetTimestamp(T0 unit);
    T0 Deserialize(IBinaryStream stream);
    void Serialize(IBinaryStore store, T0 unit);
}
