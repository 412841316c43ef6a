/*
 * Represents the closing side of a forex trade. It reports InstrumentType.Forex and exposes the
 * first matched opening trade typed as a forex trade.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System;

namespace PortfolioManager.DatabaseModel {
  public sealed class CloseForexTradeObject : CloseMarginTradeBaseObject {
    public CloseForexTradeObject(UnitOfWork unitOfWork) : base(unitOfWork)
    {
    }

    #region Private Data

    TypeSafeObjectID<CloseForexTradeObject> mTypeSafeCloseForexTradeObjectId;

    #endregion

    #region Public Properties

    /// <summary>
    /// Type save wrapper for easier to read code in the GUI Forms
    /// </summary>
    [NonPersistent]
    public TypeSafeObjectID<CloseForexTradeObject> TypeSafeCloseForexTradeObjectID =>
        mTypeSafeCloseForexTradeObjectId ??
        (mTypeSafeCloseForexTradeObjectId = this);

    /// <summary>
    /// A direct cast: a null opening trade stays null, while an opening trade of another class
    /// throws InvalidCastException.
    /// </summary>
    public OpenForexTradeObject FirstOpenForexTradeObject => (OpenForexTradeObject)FirstOpenTradeBaseObject;
    #endregion

    public override InstrumentType InstrumentType => InstrumentType.Forex;
  }
}
