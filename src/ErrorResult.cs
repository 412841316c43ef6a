using System;

/// <summary>
/// Holds either a message or an exception, never both; ErrorType decides which accessor is valid.
/// </summary>
public sealed class ErrorResult
{
    private readonly Views.ErrorReportKind errorType;

    private readonly string errorMessage;

    private readonly Exception exception;

    /// <summary>
    /// A null message is accepted and later returned as-is.
    /// </summary>
    public ErrorResult(string errorMessage)
    {
        errorType = Views.ErrorReportKind.ErrorMessage;
        this.errorMessage = errorMessage;
    }

    public ErrorResult(Exception exception)
    {
        errorType = Views.ErrorReportKind.Exception;
        this.exception = exception;
    }

    public Views.ErrorReportKind ErrorType => errorType;

    public string ErrorMessage
    {
        get
        {
            // Reading the field that was not set throws, rather than returning null.
            if (ErrorType != Views.ErrorReportKind.ErrorMessage)
            {
                throw new InvalidOperationException($"Unable to get '{nameof(ErrorMessage)}' because '{nameof(ErrorType)}' is '{nameof(Views.ErrorReportKind.Exception)}'.");
            }

            return errorMessage;
        }
    }

    public Exception Exception
    {
        get
        {
            if (ErrorType != Views.ErrorReportKind.Exception)
            {
                throw new InvalidOperationException($"Unable to get '{nameof(Exception)}' because '{nameof(ErrorType)}' is '{nameof(Views.ErrorReportKind.ErrorMessage)}'.");
            }

            return exception;
        }
    }

    #region Overrides

    public override string ToString()
    {
        if (ErrorType == Views.ErrorReportKind.ErrorMessage)
        {
            return ErrorMessage;
        }

        // Includes the stack trace, because Exception.ToString does.
        return Exception.ToString();
    }

    #endregion

    #region Operators

    /// <summary>
    /// Implicit create from an error.
    /// </summary>
    public static implicit operator ErrorResult(Exception error)
    {
        // Lets methods returning ErrorResult return an Exception or a string directly.
        return new ErrorResult(error);
    }

    /// <summary>
    /// Implicit create from an error.
    /// </summary>
    public static implicit operator ErrorResult(string errorMessage)
    {
        return new ErrorResult(errorMessage);
    }

    #endregion
}
