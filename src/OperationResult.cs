using System;
using System.Linq;
using System.Runtime.ExceptionServices;

/// <summary>
/// Describes the outcome of an operation.
/// </summary>
internal sealed class OperationResult
{
    /// <summary>
    /// All fields are set once; each factory fills only the fields for its kind and leaves the rest
    /// null.
    /// </summary>
    private readonly ResultKind resultKind;
    private readonly FormulaValue value;
    private readonly string errorMessage;
    private readonly DateSpan details;
    private readonly ExceptionDispatchInfo exceptionInfo;

    public OperationResult(ResultKind resultKind, FormulaValue value, string errorMessage, DateSpan details, ExceptionDispatchInfo exceptionDispatchInfo)
    {
        this.resultKind = resultKind;
        this.value = value;
        this.errorMessage = errorMessage;
        this.details = details;
        exceptionInfo = exceptionDispatchInfo;
    }

    /// <summary>
    /// The kind of success/failure.
    /// </summary>
    public ResultKind GetStatus()
    {
        return this.resultKind;
    }

    /// <summary>
    /// Gets the return value of the operation, if any.
    /// </summary>
    public FormulaValue Value => this.value;

    /// <summary>
    /// Gets an error message describing the problem.
    /// </summary>
    public string GetErrorMessage()
    {
        return this.errorMessage;
    }

    /// <summary>
    /// Gets the additional details of the outcome.
    /// </summary>
    public DateSpan GetErrorDetails()
    {
        return this.details;
    }

    /// <summary>
    /// Exception and call stack of a caught exception.
    /// </summary>
    public ExceptionDispatchInfo GetExceptionInfo()
    {
        return this.exceptionInfo;
    }

    /// <summary>
    /// Gets the value, or the default value if there is none.
    /// </summary>
    public FormulaValue GetValueOrDefault()
    {
        // Falls back to the store default only when no value was set, which is the case for Empty,
        // Failure, Error and FromException.
        return Value ?? StoreDefaults.DefaultSortOrder;
    }

    /// <summary>
    /// Creates a successful outcome without a value.
    /// </summary>
    public static OperationResult Empty()
    {
        // Success without a value; Value stays null.
        return new OperationResult(ResultKind.Success, null, null, null, null);
    }

    /// <summary>
    /// Creates a successful outcome with the specified <paramref name="result"/>.
    /// </summary>
    public static OperationResult Success(FormulaValue result)
    {
        return new OperationResult(ResultKind.Success, result, null, null, null);
    }

    /// <summary>
    /// Creates an outcome of the kind <see cref="ResultKind.ViolatedRule"/> from the specified <paramref name="outcome"/>.
    /// </summary>
    public static OperationResult Pending(FormulaValue outcome)
    {
        // Despite the name, the kind is ViolatedRule and the outcome is kept as the value.
        return new OperationResult(ResultKind.ViolatedRule, outcome, null, null, null);
    }

    /// <summary>
    /// Creates an outcome of the kind <see cref="ResultKind.AccessDenied"/> with the specified <paramref name="message"/>.
    /// </summary>
    public static OperationResult Failure(string message)
    {
        // Despite the name, the kind is AccessDenied.
        return new OperationResult(ResultKind.AccessDenied, null, message, null, null);
    }

    /// <summary>
    /// Creates an outcome of the kind <see cref="ResultKind.CustomRuleProhibition"/> with the specified <paramref name="message"/>.
    /// </summary>
    public static OperationResult Error(string message)
    {
        // Despite the name, the kind is CustomRuleProhibition.
        return new OperationResult(ResultKind.CustomRuleProhibition, null, message, null, null);
    }

    /// <summary>
    /// Creates a suspended outcome from the specified <paramref name="outcome"/>.
    /// </summary>
    public static OperationResult Cached(FormulaValue outcome)
    {
        // Despite the name, the kind is Suspended, the same kind WithDetails creates, with details
        // left null.
        return new OperationResult(ResultKind.Suspended, outcome, null, null, null);
    }

    /// <summary>
    /// Creates a suspended outcome from the specified <paramref name="outcome"/> and <paramref name="details"/>.
    /// </summary>
    public static OperationResult WithDetails(FormulaValue outcome, DateSpan details)
    {
        return new OperationResult(ResultKind.Suspended, outcome, null, details, null);
    }

    /// <summary>
    /// Creates an outcome for a caught exception.
    /// </summary>
    public static OperationResult FromException(ExceptionDispatchInfo exceptionDispatchInfo)
    {
        // Holds the dispatch info so a caller can rethrow with the original stack; value and
        // message stay null.
        return new OperationResult(ResultKind.Exception, null, null, null, exceptionDispatchInfo);
    }
}
