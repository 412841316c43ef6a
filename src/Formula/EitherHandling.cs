using System;

/// <summary>
/// The presenters' way of handing an import's result on: the errors (Left) to one action, the
/// imported items (Right) to the other. One meaning under the names the presenters use.
/// </summary>
public static class EitherHandling
{
    public static void ExecuteWithErrorHandling<TLeft, TRight>(this IEither<TLeft, TRight> either, Action<TLeft> onErrors, Action<TRight> onResult)
    {
        either.Match(onErrors, onResult);
    }

    public static void Handle<TLeft, TRight>(this IEither<TLeft, TRight> either, Action<TLeft> onErrors, Action<TRight> onResult)
    {
        either.Match(onErrors, onResult);
    }

    public static void Do<TLeft, TRight>(this IEither<TLeft, TRight> either, Action<TLeft> onErrors, Action<TRight> onResult)
    {
        either.Match(onErrors, onResult);
    }

    public static void OnSuccess<TLeft, TRight>(this IEither<TLeft, TRight> either, Action<TLeft> onErrors, Action<TRight> onResult)
    {
        either.Match(onErrors, onResult);
    }

    public static void OnError<TLeft, TRight>(this IEither<TLeft, TRight> either, Action<TLeft> onErrors, Action<TRight> onResult)
    {
        either.Match(onErrors, onResult);
    }
}
