/*
 * Holds one named ticker reference in a testing data set. ValueAsObject gives the referenced
 * ticker's TickerKey, unlike the saved-value type, which gives the ticker object. Map copies Name
 * through the base and then copies the reference.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
 public sealed class TickerTestingValueObject : TestingValueBaseObject
 {
  public TickerTestingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
  {
  }

  private TypeSafeObjectID<TickerTestingValueObject> fTypeSafeTickerTestingValueObjectID;
  private TickerBaseObject fValue;

  #region TypeSafeTickerTestingValueObjectID

  [NonPersistent]
  public TypeSafeObjectID<TickerTestingValueObject> TypeSafeTickerTestingValueObjectID
  {
   get
   {
    if (fTypeSafeTickerTestingValueObjectID == null)
     fTypeSafeTickerTestingValueObjectID = this;

    return fTypeSafeTickerTestingValueObjectID;
   }
  }

  #endregion

  public override object ValueAsObject
  {
   // Gives null when Value is not set.
   get { return Value?.TickerKey; }
  }

  [Association("Value-TickerTestingValueObjects"), ExplicitLoading]
  public TickerBaseObject Value
  {
   get { return fValue; }
   set { SetPropertyValue("Value", ref fValue, value); }
  }

  #region Map

  /// <summary>
  /// The cast means that passing a testing value of another type throws InvalidCastException.
  /// </summary>
  public override void MapFrom(TestingValueBaseObject testingValueBaseObject)
  {
   MapFrom((TickerTestingValueObject)testingValueBaseObject);
  }

  public void MapFrom(TickerTestingValueObject tickerTestingValueObject)
  {
   Map(this, tickerTestingValueObject);
  }

  public static void Map(TickerTestingValueObject destinationTickerTestingValueObject, TickerTestingValueObject sourceTickerTestingValueObject)
  {
   TestingValueBaseObject.MapBaseFields(destinationTickerTestingValueObject, sourceTickerTestingValueObject);

   // Both objects end up pointing at the same TickerBaseObject; the ticker is shared, not
   // duplicated.
   destinationTickerTestingValueObject.Value = sourceTickerTestingValueObject.Value;
  }

  #endregion
 }
}
