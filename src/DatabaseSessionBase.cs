/*
 * Runs database work through connections made by a supplied factory. GetStartTicks uses a
 * short-lived connection of its own and passes RunMigration no transaction. Take opens two lasting
 * connections and lets the subclass start a transaction. GetEndTicks, Record and Reset then use
 * what Take left behind, so Take must come first.
 */
using System;
using System.Data.Common;

internal abstract class DatabaseSessionBase : MigrationBase2
{
    private readonly Func<DbConnection> _connectionFactory;
    private DbConnection _connection;
    private DbTransaction _transaction;
    /// <summary>
    /// Second connection opened by Take; Take returns this one, while GetEndTicks and Record use
    /// _connection.
    /// </summary>
    private DbConnection _transactionConnection;

    protected abstract void OpenTransaction();

    protected abstract void CloseTransaction();

    public DatabaseSessionBase(Func<DbConnection> connectionFactory)
    {
        _connectionFactory = connectionFactory;
    }

    protected Func<DbConnection> GetConnectionFactory() => _connectionFactory;

    protected DbConnection GetConnection() => _connection;

    protected void SetConnection(DbConnection connection)
    {
        _connection = connection;
    }

    protected DbTransaction GetTransaction() => _transaction;

    protected void SetTransaction(DbTransaction transaction)
    {
        _transaction = transaction;
    }

    protected DbConnection GetTransactionConnection() => _transactionConnection;

    protected void SetTransactionConnection(DbConnection connection)
    {
        _transactionConnection = connection;
    }

    public override long GetStartTicks()
    {
        long result;

        using (var connection = GetConnectionFactory().Invoke())
        {
            connection.Open();
            result = RunMigration(connection, null);
        }

        return result;
    }

    public override DbConnection Take()
    {
        SetConnection(GetConnectionFactory().Invoke());
        GetConnection().Open();

        SetTransactionConnection(GetConnectionFactory().Invoke());
        GetTransactionConnection().Open();

        // Runs after both connections are open; Take stores no transaction itself, so GetEndTicks
        // and Record pass whatever SetTransaction last held.
        OpenTransaction();

        return GetTransactionConnection();
    }

    public override void Reset()
    {
        // CloseTransaction runs before the connections are disposed; without a prior Take both are
        // null and the Dispose calls throw.
        CloseTransaction();

        GetConnection().Dispose();
        SetConnection(null);

        GetTransactionConnection().Dispose();
        SetTransactionConnection(null);
    }

    public override long GetEndTicks()
    {
        return GetSchemaVersion(GetConnection(), GetTransaction());
    }

    public override void Record(long id1, long id2, string user)
    {
        InsertHistory(id1, id2, user, GetConnection(), GetTransaction());
    }
}
