/*
 * Read-only report header with a title, creation time and user name, all set in the constructor
 * and returned unchanged; no argument is checked, so null strings pass through.
 */
using System;

public sealed class ReportHeader
{
    private readonly string _title;
    private readonly DateTime _createdOnDateTime;
    private readonly string _userName;

    public ReportHeader(string title, DateTime createdOnDateTime, string userName)
    {
        _title = title;
        _createdOnDateTime = createdOnDateTime;
        _userName = userName;
    }

    public string Title => _title;

    public DateTime CreatedOnDateTime => _createdOnDateTime;

    public string UserName => _userName;
}
