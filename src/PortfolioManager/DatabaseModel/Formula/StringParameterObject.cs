/*
 * Persists a formula parameter whose value is text, with a default of up to 256 characters and an
 * owned list of saved string values. New objects start with an empty default. Copying goes through
 * the static Map, which lets ParameterBaseObject copy the shared fields first and then copies
 * DefaultValue. CreateParameterObjectCopy and both MapFrom overloads all end in that Map, so a
 * field added here is copied by every path only if Map copies it.
 */
using System.Collections.Generic;
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
 public sealed partial class StringParameterObject : ParameterBaseObject
 {
  public StringParameterObject(UnitOfWork unitOfWork) : base(unitOfWork)
  {
  }

  private TypeSafeObjectID<StringParameterObject> fTypeSafeStringParameterObjectID;
  private string fDefaultValue;

  #region Construction

  /// <summary>
  /// XPO runs this only for objects created in code, not for ones loaded from the database, so a
  /// stored default is not overwritten on load.
  /// </summary>
  public override void AfterConstruction()
  {
   base.AfterConstruction();

   DefaultValue = string.Empty;
  }

  #endregion

  #region TypeSafeStringParameterObjectID

  /// <summary>
  /// Built from this object on first read and then cached in the field; it is not stored in the
  /// database.
  /// </summary>
  [NonPersistent]
  public TypeSafeObjectID<StringParameterObject> TypeSafeStringParameterObjectID
  {
   get
   {
    if (fTypeSafeStringParameterObjectID == null)
     fTypeSafeStringParameterObjectID = this;

    return fTypeSafeStringParameterObjectID;
   }
  }

  #endregion

  /// <summary>
  /// Aggregated, so this parameter owns the saved values and they are deleted with it. The
  /// association name must match the one on StringSavedValueObject.StringParameterObject.
  /// </summary>
  [Aggregated, Association("StringParameterObject-StringSavedValueObjects")]
  public IList<StringSavedValueObject> StringSavedValueObjects
  {
   get { return GetList<StringSavedValueObject>("StringSavedValueObjects"); }
  }

  public override object DefaultValueAsObject
  {
   get { return DefaultValue; }
  }

  [Size(256)]
  public string DefaultValue
  {
   get { return fDefaultValue; }
   set { SetPropertyValue("DefaultValue", ref fDefaultValue, value); }
  }

  #region Public Methods

  public override ParameterBaseObject CreateParameterObjectCopy()
  {
   return CreateStringParameterObjectCopy();
  }

  /// <summary>
  /// The copy lives in the same UnitOfWork and is saved with it on commit. This Map does not copy
  /// the StringSavedValueObjects list.
  /// </summary>
  public StringParameterObject CreateStringParameterObjectCopy()
  {
   StringParameterObject stringParameterObject = new StringParameterObject(UnitOfWork);

   Map(stringParameterObject, this);

   return stringParameterObject;
  }

  #endregion

  #region Map

  /// <summary>
  /// The cast means that passing any other parameter subtype throws InvalidCastException.
  /// </summary>
  public override void MapFrom(ParameterBaseObject parameterBaseObject)
  {
   MapFrom((StringParameterObject)parameterBaseObject);
  }

  public void MapFrom(StringParameterObject stringParameterObject)
  {
   Map(this, stringParameterObject);
  }

  public static void Map(StringParameterObject destinationStringParameterObject, StringParameterObject sourceStringParameterObject)
  {
   // Base fields are copied before the typed field.
   ParameterBaseObject.Map(destinationStringParameterObject, sourceStringParameterObject);

   destinationStringParameterObject.DefaultValue = sourceStringParameterObject.DefaultValue;
  }

  #endregion
 }
}
