/*
 * Stores one double-precision setting value as a persistent object derived from
 * SavedSettingValueBaseObject, exposing a lazily built type-safe ID alongside the value.
 */
namespace PortfolioManager.DatabaseModel.ObjectSetting
{
    using PortfolioManager.Core;
    using PortfolioManager.DatabaseModel;

    using DevExpress.Xpo;


    public sealed class DoubleSavedSettingValueObject : SavedSettingValueBaseObject
    {
public DoubleSavedSettingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
{
}

#region Public Properties

        /// <summary>
        /// Created on first read by explicit conversion of this object, then cached so later reads
        /// return the same instance.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<DoubleSavedSettingValueObject> TypeSafeDoubleSavedSettingValueObjectID
        {
            get
            {
                if (this.typeSafeDoubleSavedSettingValueObjectID == null)
                {
                    this.typeSafeDoubleSavedSettingValueObjectID
                        = (TypeSafeObjectID<DoubleSavedSettingValueObject>)this;
                }

                return this.typeSafeDoubleSavedSettingValueObjectID;
            }
        }

        public double Value
        {
            get => value;
            set => SetPropertyValue(nameof(Value), ref this.value, value);
        }

        #endregion

        #region Fields

        private TypeSafeObjectID<DoubleSavedSettingValueObject> typeSafeDoubleSavedSettingValueObjectID;

        private double value;

        #endregion
    }
}
