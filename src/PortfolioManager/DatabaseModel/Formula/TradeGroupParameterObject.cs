/*
 * Persists a parameter whose value refers to a trade group, with an aggregated list of saved
 * trade-group values. No default is stored: DefaultValue is fetched from
 * SingletonHolder.GetInstance() on each read and cast to TypeSafeObjectID<TradeGroupObject>.
 * Copying makes a new object in the same UnitOfWork and lets ParameterBaseObject.Map copy the
 * shared fields, since this type has no typed field of its own.
 */
using System.Collections.Generic;
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
 public sealed partial class TradeGroupParameterObject : ParameterBaseObject
 {
  public TradeGroupParameterObject(UnitOfWork unitOfWork) : base(unitOfWork)
  {
  }

  private TypeSafeObjectID<TradeGroupParameterObject> fTypeSafeTradeGroupParameterObjectID;

  #region TypeSafeTradeGroupParameterObjectID

  [NonPersistent]
  public TypeSafeObjectID<TradeGroupParameterObject> TypeSafeTradeGroupParameterObjectID
  {
   get
   {
    if (fTypeSafeTradeGroupParameterObjectID == null)
     fTypeSafeTradeGroupParameterObjectID = this;

    return fTypeSafeTradeGroupParameterObjectID;
   }
  }

  #endregion

  /// <summary>
  /// Aggregated, so the saved trade-group values are owned by this parameter and deleted with it.
  /// </summary>
  [Association("TradeGroupParameterObject-TradeGroupSavedValueObjects"), Aggregated]
  public IList<TradeGroupSavedValueObject> TradeGroupSavedValueObjects
  {
   get { return GetList<TradeGroupSavedValueObject>("TradeGroupSavedValueObjects"); }
  }

  public override object DefaultValueAsObject
  {
   get { return DefaultValue; }
  }

  /// <summary>
  /// The cast fails at run time if the instance is of another type. The value is neither stored nor
  /// cached.
  /// </summary>
  [NonPersistent]
  public TypeSafeObjectID<TradeGroupObject> DefaultValue
  {
   get
   {
    return (TypeSafeObjectID<TradeGroupObject>)SingletonHolder.GetInstance();
   }
  }

  #region Public Methods

  public override ParameterBaseObject CreateParameterObjectCopy()
  {
   return CreateTradeGroupParameterObjectCopy();
  }

  /// <summary>
  /// The saved-value list is not copied, so the new parameter starts with none.
  /// </summary>
  public TradeGroupParameterObject CreateTradeGroupParameterObjectCopy()
  {
   TradeGroupParameterObject tradeGroupParameterObject = new TradeGroupParameterObject(UnitOfWork);

   Map(tradeGroupParameterObject, this);

   return tradeGroupParameterObject;
  }

  #endregion

  #region Map

  /// <summary>
  /// The cast means that passing any other parameter subtype throws InvalidCastException.
  /// </summary>
  public override void MapFrom(ParameterBaseObject parameterBaseObject)
  {
   MapFrom((TradeGroupParameterObject)parameterBaseObject);
  }

  public void MapFrom(TradeGroupParameterObject tradeGroupParameterObject)
  {
   Map(this, tradeGroupParameterObject);
  }

  public static void Map(TradeGroupParameterObject destinationTradeGroupParameterObject, TradeGroupParameterObject sourceTradeGroupParameterObject)
  {
   ParameterBaseObject.Map(destinationTradeGroupParameterObject, sourceTradeGroupParameterObject);
  }

  #endregion
 }
}
