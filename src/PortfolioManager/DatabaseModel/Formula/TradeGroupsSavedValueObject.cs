/*
 * Persists one saved value holding several trade groups, linked to its owning
 * TradeGroupsParameterObject. Value is a live XPO collection without a setter. ValueAsObject
 * returns that collection itself, not an array of IDs as the testing counterpart does.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.Util.Xpo;

namespace PortfolioManager.DatabaseModel.Formula
{
	public sealed class TradeGroupsSavedValueObject : SavedValueBaseObject
	{
		public TradeGroupsSavedValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
		{
		}

		private TypeSafeObjectID<TradeGroupsSavedValueObject> _TypeSafeTradeGroupsSavedValueObjectID;
		private TradeGroupsParameterObject _TradeGroupsParameterObject;

        [NonPersistent]
		public TypeSafeObjectID<TradeGroupsSavedValueObject> TypeSafeTradeGroupsSavedValueObjectID
		{
			get
			{
                // Built lazily from this instance by implicit conversion and kept for later reads.
                if (_TypeSafeTradeGroupsSavedValueObjectID == null)
                {
                    this._TypeSafeTradeGroupsSavedValueObjectID = this;
                }
                return this._TypeSafeTradeGroupsSavedValueObjectID;
			}
		}

        #region TradeGroupsParameterObject
#pragma warning disable 1591 // disable warning CS1591 of [ExplicitLoading]
		[ExplicitLoading]
		[Association("TradeGroupsParameterObject-TradeGroupsSavedValueObjects")]
#pragma warning restore 1591 // re-enable warning CS1591
		public TradeGroupsParameterObject TradeGroupsParameterObject
		{
			get
			{
				return this._TradeGroupsParameterObject;
			}
			set
			{
                // SetPropertyValue assigns the field and raises change notification, so the unit
                // of work picks up the new owner.
                this.SetPropertyValue(nameof(TradeGroupsParameterObject), ref this._TradeGroupsParameterObject, value);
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

		[Association("Value-TradeGroupsSavedValueObjects")]
		public XPCollection<TradeGroupObject> Value
		{
			get
			{
				return this.GetCollection<TradeGroupObject>("Value");
			}
		}
		#endregion
	}
}
