/*
 * Stores one saved ticker choice for a TickerParameterObject as a reference to a TickerBaseObject.
 * A second association lets the ticker list the saved values that point at it. ValueAsObject
 * returns the ticker object itself, not its key.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
 public sealed class TickerSavedValueObject : SavedValueBaseObject
 {
  public TickerSavedValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
  {
  }

  private TypeSafeObjectID<TickerSavedValueObject> fTypeSafeTickerSavedValueObjectID;
  private TickerParameterObject fTickerParameterObject;
  private TickerBaseObject fValue;

  #region TypeSafeTickerSavedValueObjectID

  [NonPersistent]
  public TypeSafeObjectID<TickerSavedValueObject> TypeSafeTickerSavedValueObjectID
  {
   get
   {
    if (fTypeSafeTickerSavedValueObjectID == null)
     fTypeSafeTickerSavedValueObjectID = this;

    return fTypeSafeTickerSavedValueObjectID;
   }
  }

  #endregion

  [Association("TickerParameterObject-TickerSavedValueObjects"), ExplicitLoading]
  public TickerParameterObject TickerParameterObject
  {
   get { return fTickerParameterObject; }
   set { SetPropertyValue("TickerParameterObject", ref fTickerParameterObject, value); }
  }

  public override object ValueAsObject
  {
   get { return Value; }
  }

  /// <summary>
  /// No default is set, so Value is null on a new object and ValueAsObject then returns null.
  /// </summary>
  [Association("Value-TickerSavedValueObjects")]
  public TickerBaseObject Value
  {
   get { return fValue; }
   set { SetPropertyValue("Value", ref fValue, value); }
  }
 }
}
