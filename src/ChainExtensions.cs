/*
 * Extension methods for chaining calls on a value that may be empty. Each returns the type's
 * default, or the given fallback, when the input equals its default, and otherwise applies the
 * selector, predicate or action.
 */
using System;

internal static class ChainExtensions
{
    public static TResult SelectOrDefault<TInput, TResult>(this TInput input, Func<TInput, TResult> selector)
    {
        // The guard compares with default(TInput), so a value-type input such as 0 or false counts
        // as empty and the selector is not called.
        if (Equals(input, default(TInput)))
        {
            return default(TResult);
        }

        return selector(input);
    }

    public static TResult SelectOrFallback<TInput, TResult>(this TInput input, Func<TInput, TResult> selector, TResult fallback)
    {
        if (Equals(input, default(TInput)))
        {
            return fallback;
        }

        return selector(input);
    }

    public static TInput WhereOrDefault<TInput>(this TInput input, Func<TInput, bool> predicate)
    {
        if (Equals(input, default(TInput)))
        {
            return default(TInput);
        }

        if (!predicate(input))
        {
            return default(TInput);
        }

        return input;
    }

    /// <summary>
    /// This is the inverse of WhereOrDefault: the input is kept only when the predicate is false.
    /// </summary>
    public static TInput UnlessMatch<TInput>(this TInput input, Func<TInput, bool> predicate)
    {
        if (Equals(input, default(TInput)))
        {
            return default(TInput);
        }

        if (!predicate(input))
        {
            return input;
        }

        return default(TInput);
    }

    /// <summary>
    /// Runs the action for its side effect and returns the same input, so the chain can continue.
    /// </summary>
    public static TInput Tap<TInput>(this TInput input, Action<TInput> action)
    {
        if (Equals(input, default(TInput)))
        {
            return default(TInput);
        }

        action(input);
        return input;
    }
}
