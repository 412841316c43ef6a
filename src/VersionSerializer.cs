/*
 * Stores a Version as four 32-bit integers in the order major, minor, build, revision.
 * WriteVersion and SerializeVersion write all four, including the -1 that Version reports for an
 * absent build or revision. ReadVersion maps such negative parts back to the shorter constructors.
 */
using System;

/// <summary> Reads and writes version numbers. </summary>
public sealed class VersionSerializer
{
    public static Version ReadVersion(IBinaryStream stream)
    {
        int major = stream.ReadInt32();
        int minor = stream.ReadInt32();
        int build = stream.ReadInt32();
        int revision = stream.ReadInt32();
        // Example: major 1, minor 2, build -1, revision -1 yields 1.2, and 1, 2, 3, -1 yields
        // 1.2.3.
        if (build >= 0)
        {
            if (revision >= 0)
            {
                return new Version(major, minor, build, revision);
            }
            return new Version(major, minor, build);
        }
        return new Version(major, minor);
    }

    public static void WriteVersion(IBinaryStore store, Version version)
    {
        store.WriteInt32(version.Major);
        store.WriteInt32(version.Minor);
        store.WriteInt32(version.Build);
        store.WriteInt32(version.Revision);
    }

    public static ResultList<byte> SerializeVersion(Version version)
    {
        var bytes = new ResultList<byte>();
        bytes.AddRange(BitConverter.GetBytes(version.Major));
        bytes.AddRange(BitConverter.GetBytes(version.Minor));
        bytes.AddRange(BitConverter.GetBytes(version.Build));
        bytes.AddRange(BitConverter.GetBytes(version.Revision));
        return bytes;
    }
}
