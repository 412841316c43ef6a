/*
 * Exposes a fixed API version, 1.0, as one shared read-only value.
 */
using System;

public static class VersionInfo2
{
    public static readonly Version ApiVersion = new Version(1, 0);
}
