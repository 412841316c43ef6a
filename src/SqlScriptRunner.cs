/*
 * Runs a ScopedCommand on a DbConnection using SQL text built from resource strings around a table
 * name. Before execution it runs a command formatted with the table name and the timeout in whole
 * seconds, and after execution it runs another command built around the table name. It also
 * supplies the create, version and history-insert scripts, each built around GetLabel.
 */
using System;
using System.Data.Common;

internal sealed class SqlScriptRunner : ScopedCommand
{
    /// <summary>
    /// The default table name comes from a resource string; call SetTableName before execution to
    /// use another one.
    /// </summary>
    private string tableName = ResourceStrings.Lookup(-467645550);

    public SqlScriptRunner(DbConnection connection)
        : base(connection)
    {
    }

    public string GetTableName()
    {
        return tableName;
    }

    public void SetTableName(string value)
    {
        tableName = value;
    }

    protected override void OnBeforeExecute()
    {
        using (var command = GetConnection().CreateCommand())
        {
            string commandFormat = ResourceStrings.Lookup(-467644819);
            string name = GetTableName();
            TimeSpan commandTimeout = GetTimeout();
            // The table name fills slot {0} and the timeout fills {1}; the int cast truncates, so
            // 90.7 seconds becomes 90.
            command.CommandText = string.Format(commandFormat, name, (int) commandTimeout.TotalSeconds);
            // Under ADO.NET a CommandTimeout of 0 means no time limit for this setup command.
            command.CommandTimeout = 0;
            command.ExecuteNonQuery();
        }
    }

    protected override void OnAfterExecute()
    {
        using (var command = GetConnection().CreateCommand())
        {
            // The SQL is built by joining two resource fragments around the current table name.
            command.CommandText = ResourceStrings.Lookup(-467644925) + GetTableName() + ResourceStrings.Lookup(-467644881);
            command.ExecuteNonQuery();
        }
    }

    protected override string GetCreateScript()
    {
        // This method and the two query builders below all wrap GetLabel in resource-string
        // fragments.
        return ResourceStrings.Lookup(-467644892) + GetLabel() + ResourceStrings.Lookup(-467644454);
    }

    protected override string GetVersionQuery()
    {
        return ResourceStrings.Lookup(-467644558) + GetLabel() + ResourceStrings.Lookup(-467644641);
    }

    protected override string GetInsertHistoryQuery()
    {
        return ResourceStrings.Lookup(-467644611) + GetLabel() + ResourceStrings.Lookup(-467645248);
    }
}
