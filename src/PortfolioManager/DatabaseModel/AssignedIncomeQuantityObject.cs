/*
 * Records how much of one income record is assigned to one open trade. It links the two through
 * named associations and holds the share as a decimal quantity. New objects start at a zero
 * Quantity, and every setter uses SetPropertyValue so the UnitOfWork tracks changes.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System;
using System.Windows;

namespace PortfolioManager.DatabaseModel {
  public class AssignedIncomeQuantityObject : ModelObjectBase {
    public AssignedIncomeQuantityObject(UnitOfWork unitOfWork) : base(unitOfWork)
    {
    }

    #region Private Data

    /// <summary>
    /// Created lazily from this object by the property below and cached for later reads.
    /// </summary>
    TypeSafeObjectID<AssignedIncomeQuantityObject> mTypeSafeAssignedIncomeQuantityObjectId;

    private OpenTradeBaseObject mOpenTradeBaseObject;
    private IncomeBaseObject mIncomeBaseObject;

    private decimal mQuantity;

    #endregion

    public override void AfterConstruction() {
      base.AfterConstruction();

      // Set through the property so the starting value passes through change tracking like any
      // later edit.
      Quantity = 0;
    }

    #region Public Properties

    /// <summary>
    /// Type save wrapper for easier to read code in the GUI Forms
    /// </summary>
    [NonPersistent]
    public TypeSafeObjectID<AssignedIncomeQuantityObject> TypeSafeAssignedIncomeQuantityObjectID =>
        mTypeSafeAssignedIncomeQuantityObjectId ??
        (mTypeSafeAssignedIncomeQuantityObjectId = this);

    [Association("OpenTradeBaseObject-AssignedIncomeQuantityObjects")]
    public OpenTradeBaseObject OpenTradeBaseObject {
      get => mOpenTradeBaseObject;
      set => SetPropertyValue(nameof(OpenTradeBaseObject), ref mOpenTradeBaseObject, value);
    }
    [Association("IncomeBaseObject-AssignedIncomeQuantityObjects")]
    public IncomeBaseObject IncomeBaseObject {
      get => mIncomeBaseObject;
      set => SetPropertyValue(nameof(IncomeBaseObject), ref mIncomeBaseObject, value);
    }
    /// <summary>
    /// The column keeps six decimal places and up to twelve digits before the point, so a value
    /// like 0.1234567 cannot be held in full.
    /// </summary>
    [DbType("decimal(18, 6)")]
    public decimal Quantity {
      get => mQuantity;
      set => SetPropertyValue(nameof(Quantity), ref mQuantity, value);
    }
    #endregion
  }
}
