/*
 * Stores one directory-path setting as a persistent string value derived from
 * SavedSettingValueBaseObject, with a lazily built type-safe ID.
 */
namespace PortfolioManager.DatabaseModel.ObjectSetting
{
    using PortfolioManager.Core;
    using PortfolioManager.DatabaseModel;

    using DevExpress.Xpo;


    public sealed class DirectoryPathSavedSettingValueObject : SavedSettingValueBaseObject
    {
public DirectoryPathSavedSettingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
{
}

#region Public Properties

        /// <summary>
        /// Created on first read by explicit conversion of this object, then cached so later reads
        /// return the same instance.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<DirectoryPathSavedSettingValueObject> TypeSafeDirectoryPathSavedSettingValueObjectID
        {
            get
            {
                if (this.typeSafeDirectoryPathSavedSettingValueObjectID == null)
                {
                    this.typeSafeDirectoryPathSavedSettingValueObjectID
                        = (TypeSafeObjectID<DirectoryPathSavedSettingValueObject>)this;
                }

                return this.typeSafeDirectoryPathSavedSettingValueObjectID;
            }
        }

        /// <summary>
        /// Size(260) limits the mapped column to 260 characters. Nothing in this class checks that
        /// the path exists or is well formed.
        /// </summary>
        [Size(260)]
        public string Value
        {
            get => this.value;
            set => SetPropertyValue(nameof(Value), ref this.value, value);
        }

        #endregion

        #region Fields

        private TypeSafeObjectID<DirectoryPathSavedSettingValueObject> typeSafeDirectoryPathSavedSettingValueObjectID;

        private string value;

        #endregion
    }
}
