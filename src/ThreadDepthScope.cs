using System;

/// <summary>Tracks a per-thread nesting depth for the lifetime of a scope.</summary>
internal sealed class ThreadDepthScope : IDisposable
{
 /// <summary>True to increment the depth.</summary>
 private readonly bool _increment;

 /// <summary>True to start from zero and restore the previous depth afterwards.</summary>
 private readonly bool _isolate;

 /// <summary>The depth saved on entry.</summary>
 private readonly int _savedDepth;

 /// <summary>The current depth of this thread.</summary>
 [ThreadStatic]
 private static int _depth;

 /// <summary>Initializes a new instance of the <see cref="ThreadDepthScope"/> class.</summary>
 /// <param name="increment">True to increment the depth.</param>
 /// <param name="isolate">True to start from zero and restore the previous depth afterwards.</param>
 public ThreadDepthScope(bool increment = true, bool isolate = false)
 {
  _increment = increment;
  _isolate = isolate;

  // Isolation saves the outer depth and restarts at zero, so IsActive inside reflects only this
  // scope and what it nests.
  if (_isolate)
  {
   _savedDepth = _depth;
   _depth = 0;
  }

  // With increment false the scope only isolates or does nothing; depth stays unchanged.
  if (_increment)
   _depth++;
 }

 /// <inheritdoc/>
 public void Dispose()
 {
  // Undo runs in reverse order of setup: decrement first, then restore the saved depth.
  if (_increment)
   _depth--;

  // Scopes must be disposed in reverse order on the same thread, or the restored value is wrong.
  if (_isolate)
   _depth = _savedDepth;
 }

 /// <summary>Gets whether any scope is active on this thread.</summary>
 /// <returns>True if active.</returns>
 public static bool IsActive() => _depth > 0;

 /// <summary>Gets the depth.</summary>
 /// <returns>The depth.</returns>
 public static int GetDepth() => _depth;

 /// <summary>Sets the depth.</summary>
 /// <param name="depth">The depth.</param>
 public static void SetDepth(int depth) => _depth = depth;
}
