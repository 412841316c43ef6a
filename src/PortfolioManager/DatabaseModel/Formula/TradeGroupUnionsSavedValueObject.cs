/*
 * Persists one saved value that is a set of trade-group unions, owned by a
 * TradeGroupUnionsParameterObject through an aggregated association. Value is an XPO collection
 * with no setter, so its members are changed by adding to or removing from it. ValueAsObject hands
 * out that live collection rather than a copy.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.Util.Xpo;

namespace PortfolioManager.DatabaseModel.Formula
{
	public sealed class TradeGroupUnionsSavedValueObject : SavedValueBaseObject
	{
		public TradeGroupUnionsSavedValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
		{
		}

		private TypeSafeObjectID<TradeGroupUnionsSavedValueObject> _TypeSafeTradeGroupUnionsSavedValueObjectID;
		private TradeGroupUnionsParameterObject _TradeGroupUnionsParameterObject;

        [NonPersistent]
		public TypeSafeObjectID<TradeGroupUnionsSavedValueObject> TypeSafeTradeGroupUnionsSavedValueObjectID
		{
			get
			{
                // The first read builds the typed ID from this instance; later reads reuse it.
                if (_TypeSafeTradeGroupUnionsSavedValueObjectID == null)
                {
                    this._TypeSafeTradeGroupUnionsSavedValueObjectID = this;
                }
                return this._TypeSafeTradeGroupUnionsSavedValueObjectID;
			}
		}

        #region TradeGroupUnionsParameterObject
#pragma warning disable 1591 // disable warning CS1591 of [ExplicitLoading]
		[ExplicitLoading]
		[Association("TradeGroupUnionsParameterObject-TradeGroupUnionsSavedValueObjects")]
#pragma warning restore 1591 // re-enable warning CS1591
		public TradeGroupUnionsParameterObject TradeGroupUnionsParameterObject
		{
			get
			{
				return this._TradeGroupUnionsParameterObject;
			}
			set
			{	
                this.SetPropertyValue(nameof(TradeGroupUnionsParameterObject), ref this._TradeGroupUnionsParameterObject, value);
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

		[Association("Value-TradeGroupUnionsSavedValueObjects")]
		public XPCollection<TradeGroupUnionObject> Value
		{
			get
			{
				// The name passed to GetCollection must equal the property name, since XPO looks
				// up the association member by it.
				return this.GetCollection<TradeGroupUnionObject>("Value");
			}
		}
		#endregion
	}
}
