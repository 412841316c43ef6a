/*
 * Represents the closing side of a futures trade. It reports InstrumentType.Futures and exposes
 * the first matched opening trade typed as a futures trade.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System;

namespace PortfolioManager.DatabaseModel {
  public sealed class CloseFuturesTradeObject : CloseMarginTradeBaseObject {
    public CloseFuturesTradeObject(UnitOfWork unitOfWork) : base(unitOfWork)
    {
    }

    #region Private Data

    TypeSafeObjectID<CloseFuturesTradeObject> mTypeSafeCloseFuturesTradeObjectId;

    #endregion

    #region Public Properties

    /// <summary>
    /// Type save wrapper for easier to read code in the GUI Forms
    /// </summary>
    [NonPersistent]
    public TypeSafeObjectID<CloseFuturesTradeObject> TypeSafeCloseFuturesTradeObjectID =>
        mTypeSafeCloseFuturesTradeObjectId ??
        (mTypeSafeCloseFuturesTradeObjectId = this);

    /// <summary>
    /// A direct cast: a null value passes through, but an opening trade that is not a futures trade
    /// throws InvalidCastException.
    /// </summary>
    public OpenFuturesTradeObject FirstOpenFuturesTradeObject => (OpenFuturesTradeObject)FirstOpenTradeBaseObject;
    #endregion

    public override InstrumentType InstrumentType => InstrumentType.Futures;
  }
}
