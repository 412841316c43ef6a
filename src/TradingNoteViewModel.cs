/*
 * View model for a trading note. The object set's session and current note go to the base class,
 * and the note's text is sent to the view as its name.
 */
using PortfolioManager.DatabaseModel.TradingNote;

public sealed class TradingNoteViewModel : TradingNoteViewModelBase<IEntityNotifier>
{
    private readonly IPersistentObjectSet<TradingNoteObject> objects;
    private readonly ModelChangeLogger<TradingNoteObject> changeLogger;

    public TradingNoteViewModel(IEntityNotifier view, UserSession session, IPersistentObjectSet<TradingNoteObject> objectSet)
        : base(view, session, objectSet.GetSession(), objectSet.Current())
    {
        objects = objectSet;
        // A change logger is only created for notes owned by a trade; otherwise it stays null.
        if (TradingNoteObject.TradingNoteOwnerType != TradingNoteOwnerType.None)
        {
            changeLogger = TradingNotesDataSource.CreateUserTradingNoteSource(Session.UserObject, objects);
        }
        View.NotifyName(TradingNoteObject.Text);
    }

    public override string Title
    {
        // The title is looked up from resource strings on every read.
        get { return ResourceStrings.Lookup(-467480947); }
    }
}
