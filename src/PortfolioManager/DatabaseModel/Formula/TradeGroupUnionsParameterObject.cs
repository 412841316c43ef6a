/*
 * Defines two formula parameter types: TradeGroupUnionParameterObject for a single trade-group
 * union and TradeGroupUnionsParameterObject for several. Each owns its saved values through an
 * aggregated association and exposes a non-persistent DefaultValue, which DefaultValueAsObject
 * passes on untyped. Each copies itself by creating a new object in the same UnitOfWork and
 * running the static Map, which delegates to ParameterBaseObject.Map. The single type's default
 * comes from SingletonHolder.GetInstance() on every read, while the plural type returns one shared
 * zero-length array.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System.Collections.Generic;
using PortfolioManager.Util.Xpo;

namespace PortfolioManager.DatabaseModel.Formula
{
	public sealed partial class TradeGroupUnionParameterObject : ParameterBaseObject
	{
		public TradeGroupUnionParameterObject(UnitOfWork unitOfWork) : base(unitOfWork)
		{
		}

		private TypeSafeObjectID<TradeGroupUnionParameterObject> _TypeSafeTradeGroupParameterObjectID;

        [NonPersistent]
        public TypeSafeObjectID<TradeGroupUnionParameterObject> TypeSafeTradeGroupParameterObjectID
		{
			get
			{
                // Cached after the first read; built from this instance by implicit conversion.
                if (_TypeSafeTradeGroupParameterObjectID == null)
                {
                    this._TypeSafeTradeGroupParameterObjectID = this;
                }
                return this._TypeSafeTradeGroupParameterObjectID;
			}
		}


        /// <summary>
        /// Aggregated makes these saved values part of this parameter, so XPO deletes them along
        /// with it; the name must match the association on
        /// TradeGroupUnionSavedValueObject.TradeGroupUnionParameterObject.
        /// </summary>
        [Association("TradeGroupUnionParameterObject-TradeGroupUnionSavedValueObjects"), Aggregated]
        public IList<TradeGroupUnionSavedValueObject> TradeGroupUnionSavedValueObjects
        {
            get
            {
                return GetList<TradeGroupUnionSavedValueObject>("TradeGroupUnionSavedValueObjects");
            }
        }

        public override object DefaultValueAsObject
		{
			get
			{
				return this.DefaultValue;
			}
		}

		[NonPersistent]
		public TypeSafeObjectID<TradeGroupUnionObject> DefaultValue
		{
			get
			{
                // Nothing is stored for this default; each read asks SingletonHolder.GetInstance()
                // again.
                return SingletonHolder.GetInstance();
			}
		}
		
		#region CreateParameterObjectCopy()
		public override ParameterBaseObject CreateParameterObjectCopy()
		{
			return this.CreateTradeGroupUnionParameterObjectCopy();
		}

		public TradeGroupUnionParameterObject CreateTradeGroupUnionParameterObjectCopy()
		{
			// The copy is created in the same UnitOfWork as this object, so it is saved when that
			// unit of work commits.
			TradeGroupUnionParameterObject tradeGroupUnionParameterObjectCopy = new TradeGroupUnionParameterObject(this.UnitOfWork);
			// Map copies only what ParameterBaseObject.Map copies; the saved-value list is not
			// carried over to the copy.
			Map(tradeGroupUnionParameterObjectCopy, this);
			return tradeGroupUnionParameterObjectCopy;
		}
		#endregion

		#region Map()
		public override void MapFrom(ParameterBaseObject parameterBaseObject)
		{
			// Throws InvalidCastException when handed another ParameterBaseObject subtype.
			this.MapFrom((TradeGroupUnionParameterObject)parameterBaseObject);
		}

		public void MapFrom(TradeGroupUnionParameterObject tradeGroupUnionParameterObject)
		{
			Map(this, tradeGroupUnionParameterObject);
		}

		public static void Map(TradeGroupUnionParameterObject destinationTradeGroupUnionParameterObject, TradeGroupUnionParameterObject sourceTradeGroupUnionParameterObject)
		{
			ParameterBaseObject.Map(destinationTradeGroupUnionParameterObject, sourceTradeGroupUnionParameterObject);
        }
		#endregion
	}

	public sealed partial class TradeGroupUnionsParameterObject : ParameterBaseObject
	{
		public TradeGroupUnionsParameterObject(UnitOfWork unitOfWork) : base(unitOfWork)
		{
		}

		private TypeSafeObjectID<TradeGroupUnionsParameterObject> _TypeSafeTradeGroupUnionsParameterObjectID;
		/// <summary>
		/// A zero-length array has no elements to alter, so one static instance is returned to
		/// every caller instead of allocating a new array per read.
		/// </summary>
		private static readonly TypeSafeObjectID<TradeGroupUnionObject>[] EmptyDefaultValue = new TypeSafeObjectID<TradeGroupUnionObject>[0];

        [NonPersistent]
        public TypeSafeObjectID<TradeGroupUnionsParameterObject> TypeSafeTradeGroupUnionsParameterObjectID
		{
			get
			{
                if (_TypeSafeTradeGroupUnionsParameterObjectID == null)
                {
                    this._TypeSafeTradeGroupUnionsParameterObjectID = this;
                }
                return this._TypeSafeTradeGroupUnionsParameterObjectID;
			}
		}

        #region TradeGroupUnionsSavedValueObjects
        [Association("TradeGroupUnionsParameterObject-TradeGroupUnionsSavedValueObjects"), Aggregated]
        public IList<TradeGroupUnionsSavedValueObject> TradeGroupUnionsSavedValueObjects
        {
            get
            {
                return GetList<TradeGroupUnionsSavedValueObject>("TradeGroupUnionsSavedValueObjects");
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
		public TypeSafeObjectID<TradeGroupUnionObject>[] DefaultValue
		{
			get
			{
                return EmptyDefaultValue;
			}
		}

		#region CreateParameterObjectCopy()
		public override ParameterBaseObject CreateParameterObjectCopy()
		{
			return this.CreateTradeGroupUnionsParameterObjectCopy();
		}

		public TradeGroupUnionsParameterObject CreateTradeGroupUnionsParameterObjectCopy()
		{
			// Same pattern as the single-union copy: a new object in this UnitOfWork, then the
			// base-field Map.
			TradeGroupUnionsParameterObject tradeGroupUnionsParameterObjectCopy = new TradeGroupUnionsParameterObject(this.UnitOfWork);
			Map(tradeGroupUnionsParameterObjectCopy, this);
			return tradeGroupUnionsParameterObjectCopy;
		}
		#endregion

		#region Map()
		public override void MapFrom(ParameterBaseObject parameterBaseObject)
		{
			this.MapFrom((TradeGroupUnionsParameterObject)parameterBaseObject);
		}

		public void MapFrom(TradeGroupUnionsParameterObject tradeGroupUnionsParameterObject)
		{
			Map(this, tradeGroupUnionsParameterObject);
		}

		public static void Map(TradeGroupUnionsParameterObject destinationTradeGroupUnionsParameterObject, TradeGroupUnionsParameterObject sourceTradeGroupUnionsParameterObject)
		{
			ParameterBaseObject.Map(destinationTradeGroupUnionsParameterObject, sourceTradeGroupUnionsParameterObject);
        }
		#endregion
	}
}
