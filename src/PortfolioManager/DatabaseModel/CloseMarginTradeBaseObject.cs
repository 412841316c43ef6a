/*
 * Common base for closing margin trades, shared by the forex, futures and share margin closes. The
 * class-level NonPersistent attribute means XPO maps no table for this class itself.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System;

namespace PortfolioManager.DatabaseModel {
  [NonPersistent]
  public abstract class CloseMarginTradeBaseObject : CloseTradeBaseObject {
    protected CloseMarginTradeBaseObject(UnitOfWork unitOfWork) : base(unitOfWork)
    {
    }

    #region Private Data

    TypeSafeObjectID<CloseMarginTradeBaseObject> mTypeSafeCloseMarginTradeBaseObjectId;

    #endregion

    #region Public Properties

    /// <summary>
    /// Type save wrapper for easier to read code in the GUI Forms
    /// </summary>
    [NonPersistent]
    public TypeSafeObjectID<CloseMarginTradeBaseObject> TypeSafeCloseMarginTradeBaseObjectID =>
        mTypeSafeCloseMarginTradeBaseObjectId ??
        (mTypeSafeCloseMarginTradeBaseObjectId = this);

    /// <summary>
    /// Casts the inherited first opening trade. Null passes through, and any opening trade that is
    /// not a margin trade throws InvalidCastException.
    /// </summary>
    public OpenMarginTradeBaseObject FirstOpenMarginTradeBaseObject => (OpenMarginTradeBaseObject)FirstOpenTradeBaseObject;
    #endregion
  }
}
