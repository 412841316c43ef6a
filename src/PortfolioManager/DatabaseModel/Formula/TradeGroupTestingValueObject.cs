/*
 * Holds one trade-group value used for testing, referencing a TradeGroupObject, and can copy
 * itself from another instance of the same kind. Base-class callers go through
 * MapFrom(TestingValueBaseObject), which casts the argument and reaches the static Map. Map copies
 * the base fields first, then the Value reference.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
 
namespace PortfolioManager.DatabaseModel.Formula
{
	public sealed class TradeGroupTestingValueObject : TestingValueBaseObject
	{
		public TradeGroupTestingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
		{
		}

		private TypeSafeObjectID<TradeGroupTestingValueObject> _TypeSafeTradeGroupTestingValueObjectID;
		private TradeGroupObject _Value;

        [NonPersistent]
        public TypeSafeObjectID<TradeGroupTestingValueObject> TypeSafeTradeGroupTestingValueObjectID
		{
			get
			{
                // Lazily built from this instance and cached; never written to the database.
                if (_TypeSafeTradeGroupTestingValueObjectID == null)
                {
                    this._TypeSafeTradeGroupTestingValueObjectID = this;
                }
                return this._TypeSafeTradeGroupTestingValueObjectID;
			}
		}

		#region Value
		/// <summary>
		/// Unlike the saved value, this returns the typed ID rather than the object; a null
		/// Value gives null.
		/// </summary>
		public override object ValueAsObject
		{
			get
			{
				return this.Value?.TypeSafeTradeGroupObjectID;
			}
		}

#pragma warning disable 1591 // disable warning CS1591 of [ExplicitLoading]
		[ExplicitLoading]
#pragma warning restore 1591 // re-enable warning CS1591
		[Association("Value-TradeGroupTestingValueObjects")]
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

		#region Map()
		public override void MapFrom(TestingValueBaseObject testingValueBaseObject)
		{
            // The cast throws InvalidCastException if a different TestingValueBaseObject subtype
            // is passed; a null argument gets through the cast, so the failure surfaces inside
            // Map.
            this.MapFrom((TradeGroupTestingValueObject)testingValueBaseObject); 
		}

		public void MapFrom(TradeGroupTestingValueObject tradeGroupTestingValueObject)
		{
			Map(this, tradeGroupTestingValueObject);
		}

		public static void Map(TradeGroupTestingValueObject destinationTradeGroupTestingValueObject, TradeGroupTestingValueObject sourceTradeGroupTestingValueObject)
		{
            TestingValueBaseObject.MapBaseFields(destinationTradeGroupTestingValueObject, sourceTradeGroupTestingValueObject);
            // Copies the reference, so both objects point at the same TradeGroupObject; no new
            // trade group is created.
            destinationTradeGroupTestingValueObject.Value = sourceTradeGroupTestingValueObject.Value;
        }
        #endregion
    }
}
