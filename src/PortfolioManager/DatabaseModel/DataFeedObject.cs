/*
 * Persists the configuration of one data feed through XPO: its identity and descriptive text, its
 * exact type, limits on errors, threads and requests, an update interval, free-form settings text,
 * and links to a UserObject and a MarketObject. The class only holds settings. Every setter routes
 * through SetPropertyValue so the owning UnitOfWork records the change, and AfterConstruction
 * gives new feeds empty settings text.
 */
using System;
using DevExpress.Xpo;
using System.Drawing;
using PortfolioManager.Core;
using PortfolioManager.Security;

namespace PortfolioManager.DatabaseModel {
    public class DataFeedObject : ModelObjectBase {
        public DataFeedObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }



        /// <summary>
        /// Built from this object on first access and kept for later reads; it is marked
        /// NonPersistent, so it never reaches the database.
        /// </summary>
        TypeSafeObjectID<DataFeedObject> typeSafeDataFeedObjectID;
        [NonPersistent]
        public TypeSafeObjectID<DataFeedObject> TypeSafeDataFeedObjectID {
            get {
                if (typeSafeDataFeedObjectID == null)
                    typeSafeDataFeedObjectID = this;
                return typeSafeDataFeedObjectID;
            }
        }


        /// <summary>
        /// Runs only when a new feed is created. CustomSettings is the only property given a
        /// default, so numeric limits start at 0 and flags start at false until they are set.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            CustomSettings = string.Empty;
        }

        UserObject fUserObject;
        /// <summary>
        /// This is the single-valued end of the association, and its name must match the collection
        /// end on the user side.
        /// </summary>
        [Association(@"UserObject-DataFeedObjects")]
        public UserObject UserObject {
            get { return fUserObject; }
            set { SetPropertyValue("UserObject", ref fUserObject, value); }
        }


        /// <summary>
        /// Has no Size attribute, so its column length follows XPO's default string size.
        /// </summary>
        string dataFeedID;
        public string DataFeedID {
            get {
                return dataFeedID;
            }
            set {
                SetPropertyValue("DataFeedID", ref dataFeedID, value);
            }
        }

        /// <summary>
        /// Unlike the grid and column names, this name has no unique index, so several feeds may
        /// share it.
        /// </summary>
        string fName;
        [Size(64)]
        public string Name {
            get {
                return fName;
            }
            set {
                SetPropertyValue("Name", ref fName, value);
            }
        }

        string version;
        [Size(32)]
        public string Version {
            get {
                return version;
            }
            set {
                SetPropertyValue("Version", ref version, value);
            }
        }

        string author;
        [Size(256)]
        public string Author {
            get {
                return author;
            }
            set {
                SetPropertyValue("Author", ref author, value);
            }
        }

        /// <summary>
        /// The field name differs from the property name. XPO uses the property name passed to
        /// SetPropertyValue for change tracking.
        /// </summary>
        ExactDataFeedType fDataFeedType;
        public ExactDataFeedType ExactDataFeedType {
            get {
                return fDataFeedType;
            }
            set {
                SetPropertyValue("ExactDataFeedType", ref fDataFeedType, value);
            }
        }

        /// <summary>
        /// This is only a stored flag: nothing in this class counts errors or disables the feed,
        /// and MaxErrors starts at 0 on a new feed.
        /// </summary>
        bool fDisableWhenMaxErrorsReached;
        public bool DisableWhenMaxErrorsReached {
            get {
                return fDisableWhenMaxErrorsReached;
            }
            set {
                SetPropertyValue("DisableWhenMaxErrorsReached", ref fDisableWhenMaxErrorsReached, value);
            }
        }

        int fMaxErrors;
        public int MaxErrors {
            get {
                return fMaxErrors;
            }
            set {
                SetPropertyValue("MaxErrors", ref fMaxErrors, value);
            }
        }

        int fMaxThreads;
        public int MaxThreads {
            get {
                return fMaxThreads;
            }
            set {
                SetPropertyValue("MaxThreads", ref fMaxThreads, value);
            }
        }

        int fPriority;
        public int Priority {
            get {
                return fPriority;
            }
            set {
                SetPropertyValue("Priority", ref fPriority, value);
            }
        }
        int fUpdateIntervalInSeconds;
        public int UpdateIntervalInSeconds {
            get {
                return fUpdateIntervalInSeconds;
            }
            set {
                SetPropertyValue("UpdateIntervalInSeconds", ref fUpdateIntervalInSeconds, value);
            }
        }


        bool fIsManual;
        public bool IsManual {
            get {
                return fIsManual;
            }
            set {
                SetPropertyValue("IsManual", ref fIsManual, value);
            }
        }

        bool fThrottleRequests;
        public bool ThrottleRequests {
            get {
                return fThrottleRequests;
            }
            set {
                SetPropertyValue("ThrottleRequests", ref fThrottleRequests, value);
            }
        }

        /// <summary>
        /// Stored alongside ThrottleRequests and ThrottleTimeSpanInSeconds, but no check here ties
        /// the three together. This value and the time span both start at 0 on a new feed.
        /// </summary>
        int fMaximumNumberOfRequests;
        public int MaximumNumberOfRequests {
            get {
                return fMaximumNumberOfRequests;
            }
            set {
                SetPropertyValue("MaximumNumberOfRequests", ref fMaximumNumberOfRequests, value);
            }
        }

        int fThrottleTimeSpanInSeconds;
        public int ThrottleTimeSpanInSeconds {
            get {
                return fThrottleTimeSpanInSeconds;
            }
            set {
                SetPropertyValue("ThrottleTimeSpanInSeconds", ref fThrottleTimeSpanInSeconds, value);
            }
        }

        /// <summary>
        /// The backing field name differs from the property name. Size(65536) asks XPO for a column
        /// wide enough for large settings text, and new feeds start with an empty string rather
        /// than null.
        /// </summary>
        string fDataFeedSettings;
        [Size(65536)]
        public string CustomSettings {
            get {
                return fDataFeedSettings;
            }
            set {
                SetPropertyValue("CustomSettings", ref fDataFeedSettings, value);
            }
        }
     
        MarketObject fMarketObject;
        /// <summary>
        /// Follows the same pattern as UserObject: the setter updates this side, and XPO keeps the
        /// association named here in step with the market's list of feeds.
        /// </summary>
        [Association(@"MarketObject-DataFeedObjects")]
        public MarketObject MarketObject {
            get { return fMarketObject; }
            set { SetPropertyValue("MarketObject", ref fMarketObject, value); }
        }
    }
}
