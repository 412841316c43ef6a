/// <summary>
/// Writes and reads a record using filter criteria, localized strings and a product line, and
/// reports whether there are changes and whether it is read-only.
/// </summary>
internal interface IRecordSerializer {
    void WriteRecord(FilterCriteria criteria, ILocalizedStrings strings, IProductLine productLine);
    void ReadRecord(FilterCriteria criteria, ILocalizedStrings strings, IProductLine productLine);
    bool HasChanges();
    bool IsReadOnly();
}
