/*
 * Stores one saved trade-group value as an XPO persistent object: Value references a
 * TradeGroupObject, and TradeGroupParameterObject points back to the parameter that owns it
 * through a named two-sided association. ValueAsObject hands the referenced object to base-class
 * code without its type, and the typed ID is built from the instance on first read.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
	public sealed class TradeGroupSavedValueObject : SavedValueBaseObject
	{
		public TradeGroupSavedValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
		{
		}

		private TypeSafeObjectID<TradeGroupSavedValueObject> _TypeSafeTradeGroupSavedValueObjectID;
		private TradeGroupParameterObject _TradeGroupParameterObject;
		private TradeGroupObject _Value;

        [NonPersistent]
		public TypeSafeObjectID<TradeGroupSavedValueObject> TypeSafeTradeGroupSavedValueObjectID
		{
			get
			{
                // Built on first access from this instance through an implicit conversion, then
                // cached; NonPersistent keeps it out of the database.
                if (_TypeSafeTradeGroupSavedValueObjectID == null)
                {
                    this._TypeSafeTradeGroupSavedValueObjectID = this;
                }
                return this._TypeSafeTradeGroupSavedValueObjectID;
			}
		}

        #region TradeGroupParameterObject
#pragma warning disable 1591 // disable warning CS1591 of [ExplicitLoading]
		[ExplicitLoading]
		[Association("TradeGroupParameterObject-TradeGroupSavedValueObjects")]
#pragma warning restore 1591 // re-enable warning CS1591
		public TradeGroupParameterObject TradeGroupParameterObject
		{
			get
			{
				return this._TradeGroupParameterObject;
			}
			set
			{
                // SetPropertyValue assigns the field and raises XPO's change notification, so the
                // unit of work tracks the new owner.
                this.SetPropertyValue(nameof(TradeGroupParameterObject), ref this._TradeGroupParameterObject, value);
            }
		}
		#endregion

		#region Value
		public override object ValueAsObject
		{
			get
			{
				return this.Value;
			}
		}

		[Association("Value-TradeGroupSavedValueObjects")]
		public TradeGroupObject Value
		{
			get
			{
				return this._Value;
			}
			set
			{
                this.SetPropertyValue(nameof(Value), ref this._Value, value);
            }
		}
		#endregion
	}
}
