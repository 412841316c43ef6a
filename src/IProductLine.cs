/*
 * Read-only product line: name, side, settlement date, currency, short quantity, decimal price,
 * notes, account code, and settled and cancelled flags.
 */
using System;

public interface IProductLine
{
    string ProductName { get; }
    string GetSide();
    DateTime GetSettlementDate();
    string GetCurrency();
    short Quantity { get; }
    bool IsSettled();
    bool IsCancelled();
    decimal Price { get; }
    string GetNotes();
    string GetAccountCode();
}
