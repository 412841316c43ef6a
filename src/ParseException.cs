/*
 * Parse error with a numeric code, detail text and a row and column position.
 */
using System;

public sealed class ParseException : Exception {
    public int Code;
    public string Detail;
    public int Row;
    public int Column;

    /// <summary>
    /// Neither constructor sets Code, Detail, Row or Column, so they stay zero or null until
    /// assigned.
    /// </summary>
    public ParseException() {
    }

    public ParseException(string message) : base(message) {
    }
}
