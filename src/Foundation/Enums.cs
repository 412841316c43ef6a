/// <summary>
/// Where a watcher is in calculating its value.
/// </summary>
public enum ConvertedValue
{
    NotCalculated,
    InitialCalculationStarted,
    CalculationStarted,
}

/// <summary>
/// What a field expression names, in the order KindLookup.ParseKind tries the names.
/// </summary>
public enum FieldKind
{
    Field,
    Property,
    Method,
    Parameter,
    Constant,
    Variable,
    Function,
    Index,
    Member,
}

/// <summary>
/// The next step a data feed queue takes for a ticker: nothing, switch feeds, or queue the close
/// prices.
/// </summary>
public enum SelectionStatus
{
    IsNone,
    IsSwitched,
    IsEnabledAndReadyForQueueToClosePricesEntryList,
}

/// <summary>
/// The operator code of a binary lookup expression. The program names no code by itself; codes
/// come from the parsed expressions.
/// </summary>
public enum LookupKind
{
}
