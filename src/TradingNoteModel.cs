using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel.TradingNote;

/// <summary>
/// Read-only view of one trading note; every display property reads straight through to the wrapped
/// object, so changes to it show on the next read.
/// </summary>
public sealed class TradingNoteModel : BusinessModelMember {
    private readonly TradingNoteObject tradingNoteObject_;
    public TradingNoteModel(IBusinessModelState businessState, TradingNoteObject tradingNoteObject) : base(businessState) {
        tradingNoteObject_ = tradingNoteObject;
        this.Initialize();
    }

    public void Initialize() { }

    public TradingNoteObject TradingNoteObject => tradingNoteObject_;

    public TradingNoteOwnerType TradingNoteOwnerType => TradingNoteObject.TradingNoteOwnerType;

    public string Title => TradingNoteObject.Title;

    public TradingNoteType TradingNoteType => TradingNoteObject.TradingNoteType;

    public DateTime DateTime => TradingNoteObject.DateTime;

    public string Text => TradingNoteObject.Text;

    #region Object methods

    /// <summary>
    /// Two wrappers are equal only when they have the same runtime type and their notes share the
    /// same type-safe ID.
    /// </summary>
    public override bool Equals(object otherObject) {
        if (otherObject != null && GetType() == otherObject.GetType()) {
            var otherWrapper = (TradingNoteModel) otherObject;
            return TradingNoteObject.TypeSafeTradingNoteObjectID == otherWrapper.TradingNoteObject.TypeSafeTradingNoteObjectID;
        }
        return false;
    }

    // ReSharper disable once NonReadonlyMemberInGetHashCode
    public override int GetHashCode() => TradingNoteObject.Oid.GetHashCode();

    #endregion
}
