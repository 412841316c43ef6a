/*
 * Persists a parameter whose value is a ticker, with an owned list of saved ticker values. Unlike
 * the string parameter, it stores no default of its own: DefaultValue is read from
 * SingletonHolder.GetInstance() on each access and cast to TickerKey. Copying therefore has no
 * typed field to move, and Map only runs the base-class copy.
 */
using System.Collections.Generic;
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
 public sealed partial class TickerParameterObject : ParameterBaseObject
 {
  public TickerParameterObject(UnitOfWork unitOfWork) : base(unitOfWork)
  {
  }

  private TypeSafeObjectID<TickerParameterObject> fTypeSafeTickerParameterObjectID;

  #region TypeSafeTickerParameterObjectID

  [NonPersistent]
  public TypeSafeObjectID<TickerParameterObject> TypeSafeTickerParameterObjectID
  {
   get
   {
    if (fTypeSafeTickerParameterObjectID == null)
     fTypeSafeTickerParameterObjectID = this;

    return fTypeSafeTickerParameterObjectID;
   }
  }

  #endregion

  /// <summary>
  /// Aggregated, so the saved ticker values are deleted with this parameter.
  /// </summary>
  [Aggregated, Association("TickerParameterObject-TickerSavedValueObjects")]
  public IList<TickerSavedValueObject> TickerSavedValueObjects
  {
   get { return GetList<TickerSavedValueObject>("TickerSavedValueObjects"); }
  }

  public override object DefaultValueAsObject
  {
   get { return DefaultValue; }
  }

  /// <summary>
  /// The cast fails at run time if the returned instance is not a TickerKey. Nothing is cached, so
  /// each read calls GetInstance again.
  /// </summary>
  [NonPersistent]
  public TickerKey DefaultValue
  {
   get
   {
    return (TickerKey)SingletonHolder.GetInstance();
   }
  }

  #region Public Methods

  public override ParameterBaseObject CreateParameterObjectCopy()
  {
   return CreateTickerParameterObjectCopy();
  }

  /// <summary>
  /// The copy is created in the same UnitOfWork, and its saved-value list starts empty because this
  /// Map does not copy it.
  /// </summary>
  public TickerParameterObject CreateTickerParameterObjectCopy()
  {
   TickerParameterObject tickerParameterObject = new TickerParameterObject(UnitOfWork);

   Map(tickerParameterObject, this);

   return tickerParameterObject;
  }

  #endregion

  #region Map

  /// <summary>
  /// The cast means that passing any other parameter subtype throws InvalidCastException.
  /// </summary>
  public override void MapFrom(ParameterBaseObject parameterBaseObject)
  {
   MapFrom((TickerParameterObject)parameterBaseObject);
  }

  public void MapFrom(TickerParameterObject tickerParameterObject)
  {
   Map(this, tickerParameterObject);
  }

  public static void Map(TickerParameterObject destinationTickerParameterObject, TickerParameterObject sourceTickerParameterObject)
  {
   ParameterBaseObject.Map(destinationTickerParameterObject, sourceTickerParameterObject);
  }

  #endregion
 }
}
