/*
 * Represents the closing side of a plain share trade. It derives directly from the close trade
 * base rather than the margin base, reports InstrumentType.Share and exposes the first opening
 * trade typed as a share trade.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System;

namespace PortfolioManager.DatabaseModel {
  public sealed class CloseShareTradeObject : CloseTradeBaseObject {
    public CloseShareTradeObject(UnitOfWork unitOfWork) : base(unitOfWork)
    {
    }

    #region Private Data

    TypeSafeObjectID<CloseShareTradeObject> mTypeSafeCloseShareTradeObjectId;

    #endregion

    #region Public Properties

    /// <summary>
    /// Type save wrapper for easier to read code in the GUI Forms
    /// </summary>
    [NonPersistent]
    public TypeSafeObjectID<CloseShareTradeObject> TypeSafeCloseShareTradeObjectID =>
        mTypeSafeCloseShareTradeObjectId ??
        (mTypeSafeCloseShareTradeObjectId = this);

    /// <summary>
    /// A direct cast: null passes through, and an opening trade of another class throws
    /// InvalidCastException.
    /// </summary>
    public OpenShareTradeObject FirstOpenShareTradeObject => (OpenShareTradeObject)FirstOpenTradeBaseObject;
    #endregion

    public override InstrumentType InstrumentType => InstrumentType.Share;
  }
}
