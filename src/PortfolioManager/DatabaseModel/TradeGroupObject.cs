/*
 * Stores a named trade group owned by a user as an XPO object, and each new group starts as Open
 * with an empty description. The group links to collections of union objects and open trades, and
 * it owns aggregated lists of testing and saved value objects. The plural TradeGroups value
 * collections are plain associations without aggregation. A composite unique index keeps each
 * user's group names distinct.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Exceptions;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Util.Xpo;
using System.Collections.Generic;

namespace PortfolioManager.DatabaseModel {
    /// <summary>
    /// This model class exists to group trades.
    /// </summary>
    public class TradeGroupObject : ModelObjectBase {
        /// <summary>
        /// The constructor binds the object to the given unit of work, which tracks and persists
        /// it.
        /// </summary>
        public TradeGroupObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<TradeGroupObject> _TypeSafeTradeGroupObjectID;
        [NonPersistent]
        public TypeSafeObjectID<TradeGroupObject> TypeSafeTradeGroupObjectID => _TypeSafeTradeGroupObjectID ??= this;

        /// <summary>
        /// This method is invoked once after a new instance of this class is created. 
        /// https://docs.devexpress.com/eXpressAppFramework/DevExpress.Persistent.Base.BaseObject.AfterConstruction
        /// </summary>
        public override void AfterConstruction() {
            // The base class initialisation runs first, so these defaults are applied on top of
            // it.
            base.AfterConstruction();
            // XPO calls AfterConstruction only for newly created objects, not for objects loaded
            // from the database, so a stored status is never reset here.
            Status = TradeGroupStatusType.Open;
            // New groups start with an empty string rather than null.
            Description = string.Empty;
        }

        [Association("TradeGroupObjects-TradeGroupUnionObjects")]
        public XPCollection<TradeGroupUnionObject> TradeGroupUnionObjects => GetCollection<TradeGroupUnionObject>("TradeGroupUnionObjects");

        /// <summary>
        /// As an aggregated list, these value objects are treated as part of the group and are
        /// saved and deleted with it; GetList exposes them as IList.
        /// </summary>
        [Association("Value-TradeGroupTestingValueObjects"), Aggregated]
        public IList<TradeGroupTestingValueObject> TradeGroupTestingValueObjects => GetList<TradeGroupTestingValueObject>("TradeGroupTestingValueObjects");

        [Association("Value-TradeGroupSavedValueObjects"), Aggregated]
        public IList<TradeGroupSavedValueObject> TradeGroupSavedValueObjects => GetList<TradeGroupSavedValueObject>("TradeGroupSavedValueObjects");

        [Association("TradeGroupObjects-OpenTradeBaseObjects")]
        public XPObservableCollection<OpenTradeBaseObject> OpenTradeBaseObjects => GetCollection<OpenTradeBaseObject>("OpenTradeBaseObjects");

        /// <summary>
        /// Unlike the aggregated lists above, this association is not aggregated, so deleting the
        /// group does not take these objects along.
        /// </summary>
        [Association("Value-TradeGroupsTestingValueObjects")]
        public XPCollection<TradeGroupsTestingValueObject> TradeGroupsTestingValueObjects => GetCollection<TradeGroupsTestingValueObject>(nameof(TradeGroupsTestingValueObjects));

        [Association("Value-TradeGroupsSavedValueObjects")]
        public XPCollection<TradeGroupsSavedValueObject> TradeGroupsSavedValueObjects => GetCollection<TradeGroupsSavedValueObject>(nameof(TradeGroupsSavedValueObjects));

        /// <summary>
        /// The User who owns this object.
        /// </summary>
        [Association("UserObject-TradeGroupObjects")]
        public UserObject UserObject {
            get { return _UserObject; }
            set { SetPropertyValue("UserObject", ref _UserObject, value); }
        }
        private UserObject _UserObject;

        /// <summary>
        /// The CurrencyObject of this object.
        /// </summary>
        [Association("CurrencyObject-TradeGroupObjects")]
        public CurrencyObject CurrencyObject {
            get { return _CurrencyObject; }
            set { SetPropertyValue("CurrencyObject", ref _CurrencyObject, value); }
        }
        private CurrencyObject _CurrencyObject;

        /// <summary>
        /// A short human readable name for this object.
        /// </summary>
        [Size(64)]
        [Indexed("UserObject;GCRecord", Unique = true)]
        public string Name {
            // The unique index spans Name, the owning user and XPO's deferred-deletion column
            // GCRecord, so names must be distinct for each user rather than across all users.
            get { return _Name; }
            set { SetPropertyValue("Name", ref _Name, value); }
        }
        private string _Name;

        /// <summary>
        /// The description is capped at 2048 characters in the database and defaults to empty in
        /// AfterConstruction.
        /// </summary>
        [Size(2048)]
        public string Description {
            get { return _Description; }
            set { SetPropertyValue(nameof(Description), ref _Description, value); }
        }
        private string _Description;

        /// <summary>
        /// A new group is set to Open in AfterConstruction; this property is its only other writer.
        /// </summary>
        public TradeGroupStatusType Status {
            get { return _Status; }
            set { SetPropertyValue(nameof(Status), ref _Status, value); }
        }
        private TradeGroupStatusType _Status;
    }
}
