/*
 * Represents the closing side of a margin share trade. It reports InstrumentType.ShareMargin and
 * exposes the first matched opening trade typed as a margin share trade.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System;

namespace PortfolioManager.DatabaseModel {
  public sealed class CloseShareMarginTradeObject : CloseMarginTradeBaseObject {
    public CloseShareMarginTradeObject(UnitOfWork unitOfWork) : base(unitOfWork)
    {
    }

    #region Private Data

    TypeSafeObjectID<CloseShareMarginTradeObject> mTypeSafeCloseShareMarginTradeObjectId;

    #endregion

    #region Public Properties

    /// <summary>
    /// Type save wrapper for easier to read code in the GUI Forms
    /// </summary>
    [NonPersistent]
    public TypeSafeObjectID<CloseShareMarginTradeObject> TypeSafeCloseShareMarginTradeObjectID =>
        mTypeSafeCloseShareMarginTradeObjectId ??
        (mTypeSafeCloseShareMarginTradeObjectId = this);

    /// <summary>
    /// A direct cast: a null opening trade yields null, while an opening trade of another class
    /// throws InvalidCastException when read.
    /// </summary>
    public OpenShareMarginTradeObject FirstOpenShareMarginTradeObject => (OpenShareMarginTradeObject)FirstOpenTradeBaseObject;
    #endregion

    public override InstrumentType InstrumentType => InstrumentType.ShareMargin;
  }
}
