/*
 * Stores one alert result for a user. Each record links to a user and to an alert and carries a
 * message of up to 2048 characters. Persistent changes go through SetPropertyValue, so the
 * UnitOfWork tracks them, while MarkForDeletion exists only in memory.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System;
using System.Windows;

namespace PortfolioManager.DatabaseModel {
  public class AlertResultObject : ModelObjectBase {
    public AlertResultObject(UnitOfWork unitOfWork) : base(unitOfWork)
    {
    }

    #region Private Data

    /// <summary>
    /// Filled on the first read of TypeSafeAlertResultObjectID by converting this object, then
    /// reused on later reads.
    /// </summary>
    private TypeSafeObjectID<AlertResultObject> mTypeSafeAlertResultObjectId;

    private Boolean mMarkForDeletion;

    private UserObject mUserObject;
    private AlertObject mAlertObject;

    private string mMessage;

    #endregion

    public override void AfterConstruction() {
      base.AfterConstruction();
    }

    #region Public Properties
    /// <summary>
    /// Type save wrapper for easier to read code in the GUI Forms
    /// </summary>
    [NonPersistent]
    public TypeSafeObjectID<AlertResultObject> TypeSafeAlertResultObjectID =>
        mTypeSafeAlertResultObjectId ??
        (mTypeSafeAlertResultObjectId = this);

    /// <summary>
    /// The flag is not stored, so it is lost on reload. The setter still raises change notification
    /// for bound views.
    /// </summary>
    [NonPersistent]
    public Boolean MarkForDeletion {
      get => mMarkForDeletion;
      set => SetPropertyValue(nameof(MarkForDeletion), ref mMarkForDeletion, value);
    }

    /// <summary>
    /// This is the reference end of a one-to-many association. The name must match the collection
    /// declared on the other class.
    /// </summary>
    [Association("UserObject-AlertResultObjects")]
    public UserObject UserObject {
      get => mUserObject;
      set => SetPropertyValue(nameof(UserObject), ref mUserObject, value);
    }
    [Association("AlertObject-AlertResultObjects")]
    public AlertObject AlertObject {
      get => mAlertObject;
      set => SetPropertyValue(nameof(AlertObject), ref mAlertObject, value);
    }
    [Size(2048)]
    public string Message {
      get => mMessage;
      set => SetPropertyValue(nameof(Message), ref mMessage, value);
    }
    #endregion
  }
}
