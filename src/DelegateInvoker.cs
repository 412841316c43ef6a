/*
 * Runs a delegate, wrapping its return value as a result or any thrown exception as an error
 * result.
 */
using System;

internal static class DelegateInvoker
{
    public static Result<T> InvokeCaptured<T>(Func<T> func)
    {
        try
        {
            return ValueResult.Wrap<T>(func());
        }
        catch (Exception ex)
        {
            return (Result<T>)new ErrorResult(ex);
        }
    }
}
