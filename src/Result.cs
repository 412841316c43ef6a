/*
 * Holds either a value or an error, fixed at construction, and guards each accessor so that
 * reading the wrong side throws InvalidOperationException. Errors enter only through the implicit
 * conversion from ErrorResult, because that constructor is private. A method returning Result<T>
 * can therefore return an ErrorResult directly.
 */
using System;
using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
public sealed class Result<T>
{
    private readonly Views.ResultKind resultType;

    private readonly ErrorResult error;

    private readonly T value;

    /// <summary>
    /// A null or default value still counts as a Value result.
    /// </summary>
    public Result(T value)
    {
        resultType = Views.ResultKind.Value;
        this.value = value;
    }

    private Result(ErrorResult error)
    {
        resultType = Views.ResultKind.Error;
        this.error = error;
    }

    public Views.ResultKind ResultType => resultType;

    public ErrorResult Error
    {
        get
        {
            if (ResultType == Views.ResultKind.Error)
            {
                return error;
            }
            throw new InvalidOperationException(ResourceStrings.Lookup(-467616488));
        }
    }

    public T Value
    {
        get
        {
            if (ResultType == Views.ResultKind.Value)
            {
                return value;
            }
            throw new InvalidOperationException(ResourceStrings.Lookup(-467616449));
        }
    }

    [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "Intentional as conversions are preferred.")]
    public static implicit operator Result<T>(ErrorResult error)
    {
        return
            new Result<T>(error);
    }
}
