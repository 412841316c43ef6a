/*
 * Holds one import failure as either a text message with a MessageType or an exception. Reading
 * the member that does not match Kind throws InvalidOperationException.
 */
using System;
using PortfolioManager.Core;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

public sealed class ImportedFormula
{
    private readonly string message;
    private readonly Exception exception;

    public ImportedFormula(MessageType messageType, string errorMessage)
    {
        this.MessageType = messageType;
        this.message = errorMessage;
    }

    public ImportedFormula(Exception e)
    {
        this.Kind = FailureKind.Exception;
        this.exception = e;
    }

    /// <summary>
    /// Reached through the implicit conversion. An ErrorMessage result becomes a Message of type
    /// Error; every other ErrorType is stored as its Exception.
    /// </summary>
    private ImportedFormula(ErrorResult errorResult)
    {
        if (errorResult.ErrorType == ErrorReportKind.ErrorMessage)
        {
            this.Kind = FailureKind.Message;
            this.MessageType = MessageType.Error;
            this.message = errorResult.ErrorMessage;
            return;
        }

        this.Kind = FailureKind.Exception;
        this.exception = errorResult.Exception;
    }

    public FailureKind Kind { get; }

    public MessageType MessageType { get; }

    public string Message
    {
        get
        {
            // Guarding on Kind keeps callers from reading the unset field that belongs to the
            // other case.
            if (Kind != FailureKind.Message)
            {
                throw new InvalidOperationException("This instance contains an exception.");
            }

            return message;
        }
    }

    public Exception Exception
    {
        get
        {
            if (Kind != FailureKind.Exception)
            {
                throw new InvalidOperationException("This instance contains a message.");
            }

            return exception;
        }
    }

    /// <summary>
    /// Lets an ErrorResult be returned or assigned where an ImportedFormula is expected, building a
    /// new instance each time.
    /// </summary>
    public static implicit operator ImportedFormula(ErrorResult errorResult)
    {
        return new ImportedFormula(errorResult);
    }
}
