/*
 * Holds a set of trade groups used as a testing value and can copy another instance of the same
 * kind. ValueAsObject turns the collection into an array of typed IDs.
 * MapFrom(TestingValueBaseObject) casts to this type before the static Map copies the base fields
 * and then the collection contents.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System.Linq;
using PortfolioManager.Util.Xpo;

namespace PortfolioManager.DatabaseModel.Formula
{
	public sealed class TradeGroupsTestingValueObject : TestingValueBaseObject
	{
		public TradeGroupsTestingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
		{
		}

		private TypeSafeObjectID<TradeGroupsTestingValueObject> _TypeSafeTradeGroupsTestingValueObjectID;

        [NonPersistent]
        public TypeSafeObjectID<TradeGroupsTestingValueObject> TypeSafeTradeGroupsTestingValueObjectID
		{
			get
			{
                if (_TypeSafeTradeGroupsTestingValueObjectID == null)
                {
                    this._TypeSafeTradeGroupsTestingValueObjectID = this;
                }
                return this._TypeSafeTradeGroupsTestingValueObjectID;
			}
		}

		#region Value
		public override object ValueAsObject
		{
			get
			{
				// Builds a new array on each read, so it is a snapshot: later changes to Value are
				// not reflected, and an empty collection gives an empty array.
				return this.Value.Select(tradeGroupObject => tradeGroupObject.TypeSafeTradeGroupObjectID).ToArray();
			}
		}

#pragma warning disable 1591 // disable warning CS1591 of [ExplicitLoading]
		[ExplicitLoading]
#pragma warning restore 1591 // re-enable warning CS1591
		[Association("Value-TradeGroupsTestingValueObjects")]
        public XPCollection<TradeGroupObject> Value
		{
			get
			{
				return this.GetCollection<TradeGroupObject>("Value");
			}
		}
		#endregion

		#region Map()
		public override void MapFrom(TestingValueBaseObject testingValueBaseObject)
		{
            // The cast throws InvalidCastException for any other TestingValueBaseObject subtype.
            this.MapFrom((TradeGroupsTestingValueObject)testingValueBaseObject);
        }

		public void MapFrom(TradeGroupsTestingValueObject tradeGroupsTestingValueObject)
		{
			Map(this, tradeGroupsTestingValueObject);
		}

		public static void Map(TradeGroupsTestingValueObject destinationTradeGroupsTestingValueObject, TradeGroupsTestingValueObject sourceTradeGroupsTestingValueObject)
		{
            TestingValueBaseObject.MapBaseFields(destinationTradeGroupsTestingValueObject, sourceTradeGroupsTestingValueObject);
            // Value has no setter, so the members are copied into the destination's existing
            // collection through its MapFrom rather than by assigning the collection.
            destinationTradeGroupsTestingValueObject.Value.MapFrom(sourceTradeGroupsTestingValueObject.Value);
        }
        #endregion
    }
}
