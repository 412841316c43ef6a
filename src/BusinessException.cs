using System;

/// <summary>
/// Thrown where a business rule stops an operation, such as an object the operation needs being
/// missing (a trade, ticker or user no longer in the database). The message says which rule.
/// </summary>
public class BusinessException : Exception
{
    public BusinessException(string message)
        : base(message)
    {
    }
}
