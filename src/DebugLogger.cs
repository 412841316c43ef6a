/*
 * Provides a debug-only logging entry point whose calls compile only when DEBUG is defined.
 */
using System.Diagnostics;

internal sealed class DebugLogger
{
	[Conditional("DEBUG")]
	public static void Log(string message)
	{
	}
}
