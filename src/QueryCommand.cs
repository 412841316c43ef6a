using System;
using System.Data.Common;
using FirebirdSql.Data.FirebirdClient;

internal sealed class QueryCommand : ScopedCommand
{
    #region Constructor

    public QueryCommand(DbConnection existingConnection)
        : base(existingConnection)
    {
    }

    #endregion

    #region Members

    private string _filter = ResourceStrings.Lookup(-467420670);
    private bool _enabled = true;
    private int _batchId = 2609878;

    public string GetFilter()
    {
        return _filter;
    }

    public void SetFilter(string value)
    {
        _filter = value;
    }

    public bool GetEnabled()
    {
        return _enabled;
    }

    public void SetEnabled(bool value)
    {
        _enabled = value;
    }

    public int GetBatchId()
    {
        return _batchId;
    }

    public void SetBatchId(int value)
    {
        _batchId = value;
    }

    #endregion

    #region Methods

    protected override void OnBeforeExecute()
    {
        using (var command = GetConnection().CreateCommand())
        {
            command.CommandText = String.Format(ResourceStrings.Lookup(-467645270), GetBatchId());
            var timeout = GetTimeout();
            command.CommandTimeout = (int)timeout.TotalSeconds;
            command.ExecuteNonQuery();
        }
    }

    protected override void OnAfterExecute()
    {
        using (var command = GetConnection().CreateCommand())
        {
            command.CommandText = String.Format(ResourceStrings.Lookup(-467645367), GetBatchId());
            command.ExecuteNonQuery();
        }
    }

    protected override string GetPreScript()
    {
        if (!String.IsNullOrWhiteSpace(GetFilter()))
        {
            return ResourceStrings.Lookup(-467645342) + GetFilter();
        }

        return String.Empty;
    }

    protected override string GetCreateScript()
    {
        var commandText = ResourceStrings.Lookup(-467644892) +
                          GetFilter() +
                          ResourceStrings.Lookup(-467467869) +
                          GetLabel() +
                          ResourceStrings.Lookup(-467645439);

        return commandText;
    }

    protected override string GetVersionQuery()
    {
        var commandText = ResourceStrings.Lookup(-467645023) +
                          GetFilter() +
                          ResourceStrings.Lookup(-467467869) +
                          GetLabel() +
                          ResourceStrings.Lookup(-467645108);

        return commandText;
    }

    protected override string GetInsertHistoryQuery()
    {
        var commandText = ResourceStrings.Lookup(-467644611) +
                          GetFilter() +
                          ResourceStrings.Lookup(-467467869) +
                          GetLabel() +
                          ResourceStrings.Lookup(-467645076);

        return commandText;
    }

    #endregion
}
