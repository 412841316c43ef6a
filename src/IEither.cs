/*
 * Either-style value: Match handles both sides, while Map and Bind transform only the right side
 * and keep the left type.
 */
using System;

public interface IEither<TLeft, TRight>
{
    TResult Match<TResult>(Func<TLeft, TResult> left, Func<TRight, TResult> right);
    void Match(Action<TLeft> left, Action<TRight> right);
    IEither<TLeft, TResult> Map<TResult>(Func<TRight, TResult> selector);
    IEither<TLeft, TResult> Bind<TResult>(Func<TRight, IEither<TLeft, TResult>> selector);
}
