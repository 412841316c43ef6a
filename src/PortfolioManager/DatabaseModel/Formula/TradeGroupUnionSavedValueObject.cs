/*
 * Persists one saved trade-group-union value: Value references a TradeGroupUnionObject, and
 * TradeGroupUnionParameterObject points to the owner, whose aggregated
 * TradeGroupUnionSavedValueObjects list is the other end of the same association name.
 * ValueAsObject returns the referenced object itself, untyped, for base-class callers.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
	public sealed class TradeGroupUnionSavedValueObject : SavedValueBaseObject
	{
		public TradeGroupUnionSavedValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
		{
		}

		private TypeSafeObjectID<TradeGroupUnionSavedValueObject> _TypeSafeTradeGroupUnionSavedValueObjectID;
		private TradeGroupUnionParameterObject _TradeGroupUnionParameterObject;
		private TradeGroupUnionObject _Value;

        [NonPersistent]
		public TypeSafeObjectID<TradeGroupUnionSavedValueObject> TypeSafeTradeGroupUnionSavedValueObjectID
		{
			get
			{
                // Created once from this instance by implicit conversion, then reused on later
                // reads.
                if (_TypeSafeTradeGroupUnionSavedValueObjectID == null)
                {
                    this._TypeSafeTradeGroupUnionSavedValueObjectID = this;
                }
                return this._TypeSafeTradeGroupUnionSavedValueObjectID;
			}
		}

        #region TradeGroupUnionParameterObject
#pragma warning disable 1591 // disable warning CS1591 of [ExplicitLoading]
		[ExplicitLoading]
		[Association("TradeGroupUnionParameterObject-TradeGroupUnionSavedValueObjects")]
#pragma warning restore 1591 // re-enable warning CS1591
		public TradeGroupUnionParameterObject TradeGroupUnionParameterObject
		{
			get
			{
				return this._TradeGroupUnionParameterObject;
			}
			set
			{
                this.SetPropertyValue(nameof(TradeGroupUnionParameterObject), ref this._TradeGroupUnionParameterObject, value);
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

		/// <summary>
		/// XPO matches the two ends of an association by this string, so it has to stay equal to
		/// the name used on the other end.
		/// </summary>
		[Association("Value-TradeGroupUnionSavedValueObjects")]
		public TradeGroupUnionObject Value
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
