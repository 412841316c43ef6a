/*
 * Persistent XPO object that groups trade groups under one user and one currency, with a name,
 * description and status. New instances get their defaults in AfterConstruction. Its collections
 * come from three ways of linking other objects. Two use association collections filled from the
 * mirrored side: saved values (aggregated) and trade groups. The third is an open-trade collection
 * built lazily from a criteria query against the session. A cached type-safe ID wrapper is built
 * from the object itself on first use.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Util.Xpo;
using System.Collections.Generic;

namespace PortfolioManager.DatabaseModel
{
    public class TradeGroupUnionObject : ModelObjectBase
    {
        public TradeGroupUnionObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// XPO calls this only for newly created objects, not when loading existing rows, so these
        /// defaults apply just to fresh unions.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            Status = TradeGroupUnionStatusType.Open;
            Description = string.Empty;
        }

        [NonPersistent]
        public TypeSafeObjectID<TradeGroupUnionObject> TypeSafeTradeGroupUnionObjectID
        {
            get
            {
                // Built from this object on the first read and cached, so later reads return the
                // same instance.
                if(_TypeSafeTradeGroupUnionObjectID == null)
                {
                    _TypeSafeTradeGroupUnionObjectID = this;
                }
                return _TypeSafeTradeGroupUnionObjectID;
            }
        }
        private TypeSafeObjectID<TradeGroupUnionObject> _TypeSafeTradeGroupUnionObjectID;

        /// <summary>
        /// Aggregated makes XPO delete these saved values together with this union.
        /// </summary>
        [Association("Value-TradeGroupUnionSavedValueObjects"), Aggregated]
        public IList<TradeGroupUnionSavedValueObject> TradeGroupUnionSavedValueObjects => GetList<TradeGroupUnionSavedValueObject>();

        [Association("Value-TradeGroupUnionsSavedValueObjects")]
        public XPCollection<TradeGroupUnionsSavedValueObject> TradeGroupUnionsSavedValueObjects => GetCollection<TradeGroupUnionsSavedValueObject>();

        [Association("TradeGroupObjects-TradeGroupUnionObjects")]
        public XPCollection<TradeGroupObject> TradeGroupObjects => GetCollection<TradeGroupObject>();

        public IList<OpenTradeBaseObject> OpenTradeBaseObjects
        {
            get
            {
                // The query is built once and the collection kept in the field, so every later
                // read returns that same collection.
                if (_OpenTradeBaseObjects == null)
                {
                    // The "?" placeholder is bound to this union, so the filter is evaluated
                    // against this object.
                    var filterCriteria = CriteriaOperator.Parse("TradeGroupUnionObjects_TradeGroupObjects[TradeGroupObject_HasPositionGroupObjects[PositionGroupObject.TradeGroupUnionObject = ?]].OpenTradeBaseObject.Oid Is Not Null", this);
                    // Bound to this object's Session, so it loads through the same session as the
                    // union itself.
                    _OpenTradeBaseObjects = new XPCollection<OpenTradeBaseObject>(Session, filterCriteria);
                }

                return _OpenTradeBaseObjects;
            }
        }
        private XPCollection<OpenTradeBaseObject> _OpenTradeBaseObjects;

        [Association("UserObject-TradeGroupUnionObjects")]
        public UserObject UserObject
        {
            get => _UserObject;
            set => SetPropertyValue(nameof(UserObject), ref _UserObject, value);
        }
        private UserObject _UserObject;

        [Association("CurrencyObject-TradeGroupUnionObjects")]
        public CurrencyObject CurrencyObject
        {
            get => _CurrencyObject;
            set => SetPropertyValue(nameof(CurrencyObject), ref _CurrencyObject, value);
        }
        private CurrencyObject _CurrencyObject;

        /// <summary>
        /// Name, UserObject and GCRecord form one unique index. Two undeleted unions of the same
        /// user therefore can't share a name. XPO sets GCRecord on soft-deleted rows, so a deleted
        /// union's name can be reused.
        /// </summary>
        [Indexed("UserObject;GCRecord", Unique = true), Size(64)]
        public string Name
        {
            get => _Name;
            set => SetPropertyValue(nameof(Name), ref _Name, value);
        }
        private string _Name;

        [Size(2048)]
        public string Description
        {
            get => _Description;
            set => SetPropertyValue(nameof(Description), ref _Description, value);
        }
        private string _Description;

        public TradeGroupUnionStatusType Status
        {
            get => _Status;
            set => SetPropertyValue(nameof(Status), ref _Status, value);
        }
        private TradeGroupUnionStatusType _Status;
    }
}
