using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;
using System;

/// <summary>
/// Supplies the trading notes of one open or close trade from one session; a note added through
/// it is created already attached to that trade.
/// </summary>
public sealed class TradingNotesDataSource : DataSourceBase
{
    private readonly DeferredValue<IObjectCollection<TradingNoteObject>> _tradingNotes;

    public TradingNotesDataSource(IDataSession parent, bool readOnly, OpenTradeBaseObject openTrade)
        : this(parent, readOnly, u => new XPQuery<TradingNoteObject>(u).TransformExpression(n => n.OpenTradeBaseObject == DataSourceBase.GetObjectInSession(u, openTrade)),
            (s, a) => new TradingNoteObject(s) { UserObject = DataSourceBase.GetObjectInSession(s, openTrade.UserObject), OpenTradeBaseObject = DataSourceBase.GetObjectInSession(s, openTrade), TradingNoteOwnerType = TradingNoteOwnerType.OpenTrade })
    {
    }

    public TradingNotesDataSource(IDataSession parent, bool readOnly, CloseTradeBaseObject closeTrade)
        : this(parent, readOnly, u => new XPQuery<TradingNoteObject>(u).TransformExpression(n => n.CloseTradeBaseObject == DataSourceBase.GetObjectInSession(u, closeTrade)),
            (s, a) => new TradingNoteObject(s) { UserObject = DataSourceBase.GetObjectInSession(s, closeTrade.UserObject), CloseTradeBaseObject = DataSourceBase.GetObjectInSession(s, closeTrade), TradingNoteOwnerType = TradingNoteOwnerType.CloseTrade })
    {
    }

    private TradingNotesDataSource(IDataSession parent, bool readOnly, Func<UnitOfWork, CriteriaOperator> criteria, Func<UnitOfWork, object[], TradingNoteObject> create) : base(parent, readOnly)
    {
        _tradingNotes = new DeferredValue<IObjectCollection<TradingNoteObject>>(() =>
        {
            var dataSource = parent.GetCollection<TradingNoteObject>(criteria);
            dataSource.RegisterCollection(typeof(TradingNoteObject), new ObjectFactory<TradingNoteObject>(create));
            return dataSource;
        });
    }

    public IObjectCollection<TradingNoteObject> TradingNotesSession => _tradingNotes.Value;

    /// <summary>
    /// A set over the trade's notes from which the new-note window takes its new note.
    /// </summary>
    public IObjectSet<TradingNoteObject> QueryTradingNotes()
    {
        return GetDataSession().CreateQuery<TradingNoteObject>(TradingNotesSession);
    }

    /// <summary>
    /// The given note as the edit window works on it.
    /// </summary>
    public IModelSource<TradingNoteObject, TradingNoteObject> BuildTradingNoteSelection(TradingNoteObject tradingNoteObject)
    {
        return GetDataSession().GetChildSource<TradingNoteObject, TradingNoteObject>(TradingNotesSession, tradingNoteObject);
    }

    public static ModelChangeLogger<TradingNoteObject> CreateUserTradingNoteSource(UserObject userObject, IObjectEvents<TradingNoteObject> objectEvents)
    {
        return new ModelChangeLogger<TradingNoteObject>(userObject, false, nameof(TradingNoteObject), objectEvents);
    }

    public override void Refresh()
    {
        if (_tradingNotes.IsValueCreated())
        {
            TradingNotesSession.Refresh();
        }

        RaiseRefreshed(this, EventArgs.Empty);
    }
}
