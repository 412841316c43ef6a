using System;
using PortfolioManager.DatabaseModel.TradingNote;

/// <summary>
/// Defines the <see cref="TradingNoteView" />.
/// </summary>
public sealed class TradingNoteView : TradingNoteViewModelBase<IEditable>
{
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="TradingNoteView"/> class.
    /// </summary>
    /// <param name="editable">The <see cref="IEditable"/>.</param>
    /// <param name="session">The <see cref="UserSession"/>.</param>
    /// <param name="tradingNotes">The trading note objects.</param>
    public TradingNoteView(IEditable editable, UserSession session, IObjectCollection<TradingNoteObject> tradingNotes)
        : base(editable, session, tradingNotes.GetSession(), ReduceTradingNoteObject(tradingNotes))
    {
        // The collection is kept so that the change logger created below can be built from it.
        this.tradingNotes = tradingNotes;

        // The logger is only created when a trade owns the note; otherwise changeLogger stays
        // null, so any later use must allow for that.
        if (TradingNoteObject.TradingNoteOwnerType != TradingNoteOwnerType.None)
        {
            this.changeLogger = TradingNotesDataSource.CreateUserTradingNoteSource(Session.UserObject, this.tradingNotes);
        }
    }

    #endregion // Constructor

    #region Public Members

    /// <summary>
    /// Gets the title.
    /// </summary>
    /// <returns>The <see cref="string"/>.</returns>
    public override string Title => "Trading Note";

    #endregion // Public Members

    #region Private Members

    private readonly IObjectCollection<TradingNoteObject> tradingNotes;

    private readonly ModelChangeLogger<TradingNoteObject> changeLogger;

    private static TradingNoteObject ReduceTradingNoteObject(IObjectCollection<TradingNoteObject> tradingNotes)
    {
        // Passing no keys to GetByKeys gives the note the base class receives alongside the blank
        // one created from the same collection.
        return tradingNotes.GetByKeys<TradingNoteObject>(Array.Empty<object>());
    }

    #endregion // Private Members
}
