/*
 * Exception for a ticker object missing from the database. The key constructor builds its message
 * from the key's Oid, while the other constructor passes its message and inner exception straight
 * to the base class.
 */
using PortfolioManager.Core;
using System;

public sealed class TickerKeyException : Exception
{
    public TickerKeyException(TickerKey key) : base(MessageText(key)) { }
    public TickerKeyException(string message, Exception innerException) : base(message, innerException) { }

    #region MessageText()

    /// <summary>
    /// For example, an Oid of 42 gives "Ticker Object 42 not found in the database."
    /// </summary>
    private static string MessageText(TickerKey key)
    {
        const string MessageText = "Ticker Object {0} not found in the database.";
        string returnValue = string.Format(MessageText, key.Oid);

        return (returnValue);
    }

    private static string MessageText(string key, string tableName)
    {
        const string MessageText = "Ticker Object {0} not found in the {1} database table.";
        string returnValue = string.Format(MessageText, key, tableName);

        return (returnValue);
    }

    #endregion
}
