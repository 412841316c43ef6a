/*
 * Describes a formula parameter whose value is a list of trade groups. It owns its
 * TradeGroupsSavedValueObjects through an aggregated association and reports an empty array as its
 * default. It copies itself by creating a new instance in the same UnitOfWork and running the
 * static Map, which hands the work to ParameterBaseObject.Map.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System.Collections.Generic;
using PortfolioManager.Util.Xpo;

namespace PortfolioManager.DatabaseModel.Formula
{
	public sealed partial class TradeGroupsParameterObject : ParameterBaseObject
	{
		public TradeGroupsParameterObject(UnitOfWork unitOfWork) : base(unitOfWork)
		{
		}

		private TypeSafeObjectID<TradeGroupsParameterObject> _TypeSafeTradeGroupsParameterObjectID;
		/// <summary>
		/// Shared by every instance; a zero-length array has no elements to change, so one array
		/// serves all reads of DefaultValue.
		/// </summary>
		private static readonly TypeSafeObjectID<TradeGroupObject>[] EmptyDefaultValue = new TypeSafeObjectID<TradeGroupObject>[0];

        [NonPersistent]
        public TypeSafeObjectID<TradeGroupsParameterObject> TypeSafeTradeGroupsParameterObjectID
		{
			get
			{
                if (_TypeSafeTradeGroupsParameterObjectID == null)
                {
                    this._TypeSafeTradeGroupsParameterObjectID = this;
                }
                return this._TypeSafeTradeGroupsParameterObjectID;
			}
		}

        #region TradeGroupsSavedValueObjects
        /// <summary>
        /// Aggregated ties the saved values' lifetime to this parameter, so XPO deletes them when
        /// the parameter is deleted.
        /// </summary>
        [Association("TradeGroupsParameterObject-TradeGroupsSavedValueObjects"), Aggregated]
        public IList<TradeGroupsSavedValueObject> TradeGroupsSavedValueObjects
        {
            get
            {
                return GetList<TradeGroupsSavedValueObject>("TradeGroupsSavedValueObjects");
            }
        }
        #endregion
		
		public override object DefaultValueAsObject
		{
			get
			{
				return this.DefaultValue;
			}
		}

		[NonPersistent]
		public TypeSafeObjectID<TradeGroupObject>[] DefaultValue
		{
			get
			{
                return EmptyDefaultValue;
			}
		}
		
		#region CreateParameterObjectCopy()
		public override ParameterBaseObject CreateParameterObjectCopy()
		{
			return this.CreateTradeGroupsParameterObjectCopy();
		}

		public TradeGroupsParameterObject CreateTradeGroupsParameterObjectCopy()
		{
			TradeGroupsParameterObject tradeGroupsParameterObjectCopy = new TradeGroupsParameterObject(this.UnitOfWork);
			// Only the fields ParameterBaseObject.Map handles are copied; the saved values stay
			// with the original.
			Map(tradeGroupsParameterObjectCopy, this);
			return tradeGroupsParameterObjectCopy;
		}
		#endregion

		#region Map()
		public override void MapFrom(ParameterBaseObject parameterBaseObject)
		{
			// Casts to this type; other ParameterBaseObject subtypes throw InvalidCastException.
			this.MapFrom((TradeGroupsParameterObject)parameterBaseObject);
		}

		public void MapFrom(TradeGroupsParameterObject tradeGroupsParameterObject)
		{
			Map(this, tradeGroupsParameterObject);
		}

		public static void Map(TradeGroupsParameterObject destinationTradeGroupsParameterObject, TradeGroupsParameterObject sourceTradeGroupsParameterObject)
		{
			ParameterBaseObject.Map(destinationTradeGroupsParameterObject, sourceTradeGroupsParameterObject);
        }
		#endregion
	}
}
