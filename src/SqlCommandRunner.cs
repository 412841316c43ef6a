/*
 * Runs commands over a database connection with configurable schema name, table suffix and label,
 * supplying the base class with its scripts. These are the pre-script, create script, version
 * query and history insert. It also runs one statement before and one after each execution. Each
 * script is built from the current field values when requested, so setters affect only later
 * builds.
 */
using System.Data.Common;

internal sealed class SqlCommandRunner : ScopedCommand {
    private string schemaName = ResourceStrings.Lookup(-467645564);
    private bool enabled = true;
    private string tableSuffix = ResourceStrings.Lookup(-467645550);

    public SqlCommandRunner(DbConnection connection) : base(connection) {
        // This limit becomes the last format argument of the create script.
        SetMaxLength(256);
    }

    public string GetSchemaName() {
        return schemaName;
    }

    public void SetSchemaName(string value) {
        schemaName = value;
    }

    public bool IsEnabled() {
        return enabled;
    }

    public void SetEnabled(bool value) {
        enabled = value;
    }

    public string GetTableSuffix() {
        return tableSuffix;
    }

    public void SetTableSuffix(string value) {
        tableSuffix = value;
    }

    protected override void OnBeforeExecute() {
        using (DbCommand command = GetConnection().CreateCommand()) {
            // The timeout is passed as whole milliseconds; the cast truncates, so 1.5005 seconds
            // becomes 1500.
            command.CommandText = string.Format(ResourceStrings.Lookup(-467645520), GetTableSuffix(), (int)GetTimeout().TotalMilliseconds);
            // In ADO.NET a CommandTimeout of 0 means the client waits without limit for this
            // statement.
            command.CommandTimeout = 0;
            command.ExecuteNonQuery();
        }
    }

    protected override void OnAfterExecute() {
        using (DbCommand command = GetConnection().CreateCommand()) {
            // Uses the same table suffix as OnBeforeExecute, so changing the suffix between the
            // two calls would mismatch them.
            command.CommandText = ResourceStrings.Lookup(-467645651) + GetTableSuffix() + ResourceStrings.Lookup(-467646265);
            command.ExecuteNonQuery();
        }
    }

    protected override string GetPreScript() {
        // A null or whitespace schema name yields no pre-script at all.
        if (string.IsNullOrWhiteSpace(GetSchemaName())) {
            return string.Empty;
        }
        return string.Concat(
            ResourceStrings.Lookup(-467646233),
            GetSchemaName(),
            ResourceStrings.Lookup(-467646304),
            GetSchemaName(),
            ResourceStrings.Lookup(-467646393));
    }

    protected override string GetCreateScript() {
        // The schema and label each appear twice in the arguments, followed by the maximum length.
        return string.Format(ResourceStrings.Lookup(-467646382), GetSchemaName(), GetLabel(), GetSchemaName(), GetLabel(), GetMaxLength());
    }

    protected override string GetVersionQuery() {
        // The version query and the history insert use the same middle lookup string between
        // schema and label.
        return string.Concat(
            ResourceStrings.Lookup(-467646169),
            GetSchemaName(),
            ResourceStrings.Lookup(-467644709),
            GetLabel(),
            ResourceStrings.Lookup(-467644719));
    }

    protected override string GetInsertHistoryQuery() {
        return string.Concat(
            ResourceStrings.Lookup(-467644675),
            GetSchemaName(),
            ResourceStrings.Lookup(-467644709),
            GetLabel(),
            ResourceStrings.Lookup(-467644799));
    }
}
