/*
 * Comparable ticker identity with a rank, priority, symbol, exchange code, date range and a file
 * path under a given directory.
 */
using System;
using System.IO;

public interface ITickerIdentity : IComparable<ITickerIdentity>
{
    int GetSortRank();
    int GetPriority();
    string TickerSymbol { get; }
    string GetExchangeCode();
    DateTime GetStartDate();
    DateTime GetEndDate();
    string GetFilePath(DirectoryInfo directory);
}
