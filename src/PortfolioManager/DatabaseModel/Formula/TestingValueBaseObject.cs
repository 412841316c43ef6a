/*
 * Base for the typed testing values. It holds the Name and the link to the owning
 * TestingDataSetObject, and leaves the typed value to subclasses through ValueAsObject and
 * MapFrom. Subclasses call MapBaseFields first and then copy their own Value.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
 public abstract class TestingValueBaseObject : ModelObjectBase, ITestingValue
 {
  protected TestingValueBaseObject(UnitOfWork unitOfWork) : base(unitOfWork)
  {
  }

  private TypeSafeObjectID<TestingValueBaseObject> fTypeSafeTestingValueBaseObjectID;
  private TestingDataSetObject fTestingDataSetObject;
  private string fName;

  #region TypeSafeTestingValueBaseObjectID

  [NonPersistent]
  public TypeSafeObjectID<TestingValueBaseObject> TypeSafeTestingValueBaseObjectID
  {
   get
   {
    if (fTypeSafeTestingValueBaseObjectID == null)
     fTypeSafeTestingValueBaseObjectID = this;

    return fTypeSafeTestingValueBaseObjectID;
   }
  }

  #endregion

  /// <summary>
  /// Setting this places the value in the set's aggregated TestingValueBaseObjects list, so
  /// deleting the set deletes the value.
  /// </summary>
  [Association("TestingDataSetObject-TestingValueBaseObjects")]
  public TestingDataSetObject TestingDataSetObject
  {
   get { return fTestingDataSetObject; }
   set { SetPropertyValue("TestingDataSetObject", ref fTestingDataSetObject, value); }
  }

  [Size(64)]
  public string Name
  {
   get { return fName; }
   set { SetPropertyValue("Name", ref fName, value); }
  }

  [NonPersistent]
  public abstract object ValueAsObject
  {
   get;
  }

  /// <summary>
  /// Each subclass casts the argument to its own type, so mapping across value types throws.
  /// </summary>
  public abstract void MapFrom(TestingValueBaseObject testingValueBaseObject);

  /// <summary>
  /// Copies only Name. The TestingDataSetObject link is left unchanged, so mapping never moves a
  /// value to another data set.
  /// </summary>
  public static void MapBaseFields(TestingValueBaseObject destinationTestingValueBaseObject, TestingValueBaseObject sourceTestingValueBaseObject)
  {
   TestingValueBaseObject destinationTestingValueBase = destinationTestingValueBaseObject;
   TestingValueBaseObject sourceTestingValueBase = sourceTestingValueBaseObject;
   destinationTestingValueBase.Name = sourceTestingValueBase.Name;
  }
 }
}
