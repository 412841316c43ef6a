/*
 * Holds one named text value inside a testing data set. Map copies the base-class Name through
 * TestingValueBaseObject.MapBaseFields and then copies Value. The owning data set is not copied,
 * so a mapped object stays in its own set. New objects start with an empty Value, which
 * ValueAsObject returns as an object.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
 public sealed class StringTestingValueObject : TestingValueBaseObject
 {
  public StringTestingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
  {
  }

  private TypeSafeObjectID<StringTestingValueObject> fTypeSafeStringTestingValueObjectID;
  private string fValue;

  #region Construction

  public override void AfterConstruction()
  {
   base.AfterConstruction();

   Value = string.Empty;
  }

  #endregion

  #region TypeSafeStringTestingValueObjectID

  [NonPersistent]
  public TypeSafeObjectID<StringTestingValueObject> TypeSafeStringTestingValueObjectID
  {
   get
   {
    if (fTypeSafeStringTestingValueObjectID == null)
     fTypeSafeStringTestingValueObjectID = this;

    return fTypeSafeStringTestingValueObjectID;
   }
  }

  #endregion

  public override object ValueAsObject
  {
   get { return Value; }
  }

  [Size(256)]
  public string Value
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
   MapFrom((StringTestingValueObject)testingValueBaseObject);
  }

  public void MapFrom(StringTestingValueObject stringTestingValueObject)
  {
   Map(this, stringTestingValueObject);
  }

  public static void Map(StringTestingValueObject destinationStringTestingValueObject, StringTestingValueObject sourceStringTestingValueObject)
  {
   // The base copy runs first; it copies only Name.
   TestingValueBaseObject.MapBaseFields(destinationStringTestingValueObject, sourceStringTestingValueObject);

   destinationStringTestingValueObject.Value = sourceStringTestingValueObject.Value;
  }

  #endregion
 }
}
