/*
 * Stores one saved text value of up to 256 characters that belongs to a StringParameterObject
 * through a named association. ValueAsObject exposes the value untyped to code that works on the
 * SavedValueBaseObject base. New objects start with an empty string rather than null.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
 public sealed class StringSavedValueObject : SavedValueBaseObject
 {
  public StringSavedValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
  {
  }

  private TypeSafeObjectID<StringSavedValueObject> fTypeSafeStringSavedValueObjectID;
  private StringParameterObject fStringParameterObject;
  private string fValue;

  #region Construction

  public override void AfterConstruction()
  {
   base.AfterConstruction();

   Value = string.Empty;
  }

  #endregion

  #region TypeSafeStringSavedValueObjectID

  [NonPersistent]
  public TypeSafeObjectID<StringSavedValueObject> TypeSafeStringSavedValueObjectID
  {
   get
   {
    if (fTypeSafeStringSavedValueObjectID == null)
     fTypeSafeStringSavedValueObjectID = this;

    return fTypeSafeStringSavedValueObjectID;
   }
  }

  #endregion

  /// <summary>
  /// XPO uses the shared association name to pair this reference with the parameter's
  /// StringSavedValueObjects list. Setting it puts the value into that list.
  /// </summary>
  [Association("StringParameterObject-StringSavedValueObjects")]
  public StringParameterObject StringParameterObject
  {
   get { return fStringParameterObject; }
   set { SetPropertyValue("StringParameterObject", ref fStringParameterObject, value); }
  }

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
 }
}
