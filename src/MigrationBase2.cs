using System;
using System.Data.Common;

/// <summary>
/// Base for schema migrations run inside a caller-supplied transaction: optional pre-script, create
/// script, then version read and history insert.
/// </summary>
internal abstract class MigrationBase2 : ITimedValue<DbConnection>
{
    #region Fields

    private int maxLength;
    private string label = ResourceStrings.Lookup(-467643137);

    #endregion

    protected MigrationBase2()
    {
    }

    public abstract long GetStartTicks();

    public abstract DbConnection Take();

    public abstract void Reset();

    public abstract long GetEndTicks();

    public abstract void Record(long id, long version, string description);

    protected abstract string GetCreateScript();

    protected abstract string GetVersionQuery();

    protected abstract string GetInsertHistoryQuery();

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    protected int GetMaxLength()
    {
        return maxLength;
    }

    protected void SetMaxLength(int value)
    {
        maxLength = value;
    }

    /// <summary>
    /// The pre-script runs before the create script on the same transaction, so a failure in either
    /// leaves both to the caller's rollback. Returns the version read afterwards.
    /// </summary>
    protected virtual long RunMigration(DbConnection connection, DbTransaction transaction)
    {
        var preScript = GetPreScript();

        if (!string.IsNullOrEmpty(preScript))
        {
            using (DbCommand dbCommand = connection.CreateCommand())
            {
                dbCommand.CommandText = preScript;
                dbCommand.Transaction = transaction;
                dbCommand.ExecuteNonQuery();
            }
        }

        using (DbCommand dbCommand = connection.CreateCommand())
        {
            dbCommand.CommandText = GetCreateScript();
            dbCommand.Transaction = transaction;
            dbCommand.ExecuteNonQuery();
        }

        return GetSchemaVersion(connection, transaction);
    }

    /// <summary>
    /// Returns 0 when the version query yields null; a value that cannot convert to long is
    /// reported as NoTypesFoundException rather than the conversion error.
    /// </summary>
    protected virtual long GetSchemaVersion(DbConnection connection, DbTransaction transaction)
    {
        long version = 0;

        using (DbCommand dbCommand = connection.CreateCommand())
        {
            dbCommand.CommandText = GetVersionQuery();
            dbCommand.Transaction = transaction;

            object obj = dbCommand.ExecuteScalar();

            if (obj == null || obj is DBNull)
            {
                return version;
            }

            try
            {
                version = Convert.ToInt64(obj);
            }
            catch
            {
                throw new NoTypesFoundException(ResourceStrings.Lookup(-467643260));
            }
        }

        return version;
    }

    /// <summary>
    /// With a positive max length, a longer description is cut to max length minus 3 and a suffix
    /// is appended; a max length below 3 makes Substring throw. Zero or less disables the cut.
    /// </summary>
    protected virtual void InsertHistory(long id, long version, string description, DbConnection connection, DbTransaction transaction)
    {
        if (GetMaxLength() > 0 && description.Length > GetMaxLength())
        {
            description = description.Substring(0, GetMaxLength() - 3) + ResourceStrings.Lookup(-467643285);
        }

        using (DbCommand dbCommand = connection.CreateCommand())
        {
            dbCommand.Transaction = transaction;
            dbCommand.CommandText = GetInsertHistoryQuery();

            var versionParameter = dbCommand.CreateParameter();
            versionParameter.ParameterName = ResourceStrings.Lookup(-467404714);
            versionParameter.Value = version;

            dbCommand.Parameters.Add(versionParameter);

            var idParameter = dbCommand.CreateParameter();
            idParameter.ParameterName = ResourceStrings.Lookup(-467643295);
            idParameter.Value = id;

            dbCommand.Parameters.Add(idParameter);

            var descriptionParameter = dbCommand.CreateParameter();
            descriptionParameter.ParameterName = ResourceStrings.Lookup(-467417051);
            descriptionParameter.Value = description;

            dbCommand.Parameters.Add(descriptionParameter);

            dbCommand.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Null or empty means no pre-script is run.
    /// </summary>
    protected virtual string GetPreScript()
    {
        return null;
    }
}
