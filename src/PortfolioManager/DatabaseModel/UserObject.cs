/*
 * Defines the persisted user record for XPO: a user with a unique name and a default flag. The
 * user owns most per-user data through aggregated one-to-many associations. Single-object
 * references point at its preferred currency, markets, formulas and account. New instances get an
 * empty name and IsDefault false in AfterConstruction, and every stored property goes through
 * SetPropertyValue so the owning UnitOfWork picks up changes when it commits. The collections are
 * read from XPO by property name, and the type-safe ID is built on first use and kept in memory.
 */
using System.Collections.Generic;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.DatabaseModel.TradingNote;
using DevExpress.Xpo;
using PortfolioManager.Util.Xpo;

namespace PortfolioManager.DatabaseModel
{
    public class UserObject : ModelObjectBase
    {
        /// <summary>
        /// The object is bound to the given UnitOfWork and is written to the database only when
        /// that unit of work commits.
        /// </summary>
        public UserObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Holds the cached result of TypeSafeUserObjectID; it stays null until that property is
        /// first read.
        /// </summary>
        private TypeSafeObjectID<UserObject> _TypeSafeUserObjectID;

        /// <summary>
        /// XPO calls AfterConstruction only for newly created objects, not for ones loaded from the
        /// database, so these defaults never overwrite stored values.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // Name carries a unique index, so two users committed with this empty default would
            // clash; callers need to give each new user a distinct name before committing.
            Name = string.Empty;
            // IsDefault is indexed but not unique, and nothing in this class stops several users
            // from being marked as the default.
            IsDefault = false;
        }

        /// <summary>
        /// The getter converts this object to a TypeSafeObjectID through the assignment and caches
        /// the result, so later reads return the same instance; NonPersistent keeps it out of the
        /// table.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<UserObject> TypeSafeUserObjectID => _TypeSafeUserObjectID ?? (_TypeSafeUserObjectID = this);

        /// <summary>
        /// Aggregated makes these children part of the user, so XPO deletes them when the user is
        /// deleted; the same holds for every Aggregated list below. The string passed to GetList
        /// must match the property name, and the Association name must match the one on the child
        /// type's user reference.
        /// </summary>
        [Association("UserObject-TestingDataSetObjects"), Aggregated]
        public IList<TestingDataSetObject> TestingDataSetObjects => GetList<TestingDataSetObject>("TestingDataSetObjects");

        [Association("UserObject-TradeExpenseObjects"), Aggregated]
        public IList<TradeExpenseObject> TradeExpenseObjects => GetList<TradeExpenseObject>("TradeExpenseObjects");

        [Association("UserObject-TradingNoteObjects"), Aggregated]
        public IList<TradingNoteObject> TradingNoteObjects => GetList<TradingNoteObject>("TradingNoteObjects");

        [Association("UserObject-AlertResultObjects"), Aggregated]
        public IList<AlertResultObject> AlertResultObjects => GetList<AlertResultObject>("AlertResultObjects");

        [Association("UserObject-LayoutCategoryObjects"), Aggregated]
        public IList<LayoutCategoryObject> LayoutCategoryObjects => GetList<LayoutCategoryObject>("LayoutCategoryObjects");

        [Association("UserObject-SavedValueBaseObjects"), Aggregated]
        public IList<SavedValueBaseObject> SavedValueBaseObjects => GetList<SavedValueBaseObject>("SavedValueBaseObjects");

        [Association("UserObject-OpenTradeBaseObjects"), Aggregated]
        public IList<OpenTradeBaseObject> OpenTradeBaseObjects => GetList<OpenTradeBaseObject>("OpenTradeBaseObjects");

        [Association("UserObject-CloseTradeBaseObjects"), Aggregated]
        public IList<CloseTradeBaseObject> CloseTradeBaseObjects => GetList<CloseTradeBaseObject>("CloseTradeBaseObjects");

        /// <summary>
        /// Unlike the lists around it, this association is not Aggregated, so deleting a user does
        /// not delete its alert objects; it is also exposed as an XPCollection instead of an IList.
        /// </summary>
        [Association("UserObjects-AlertObjects")]
        public XPCollection<AlertObject> AlertObjects => GetCollection<AlertObject>("AlertObjects");

        /// <summary>
        /// AccountObjects holds the accounts owned by this user, while DefaultAccountObject below
        /// is a separate reference; nothing in this class requires the default account to be one of
        /// these.
        /// </summary>
        [Association("UserObject-AccountObjects"), Aggregated]
        public IList<AccountObject> AccountObjects => GetList<AccountObject>("AccountObjects");

        [Association("UserObject-IncomeBaseObjects"), Aggregated]
        public IList<IncomeBaseObject> IncomeBaseObjects => GetList<IncomeBaseObject>("IncomeBaseObjects");

        [Association("UserObject-StatusMessageObjects"), Aggregated]
        public IList<StatusMessageObject> StatusMessageObjects => GetList<StatusMessageObject>("StatusMessageObjects");

        [Association("UserObject-TradeGroupObjects"), Aggregated]
        public IList<TradeGroupObject> TradeGroupObjects => GetList<TradeGroupObject>("TradeGroupObjects");

        [Association("UserObject-TradeGroupUnionObjects"), Aggregated]
        public IList<TradeGroupUnionObject> TradeGroupUnionObjects => GetList<TradeGroupUnionObject>("TradeGroupUnionObjects");

        [Association("UserObject-DataFeedObjects"), Aggregated]
        public IList<DataFeedObject> DataFeedObjects => GetList<DataFeedObject>("DataFeedObjects");

        /// <summary>
        /// Gets or sets the Currency assoication object.
        /// </summary>
        [Association("CurrencyObject-UserObjects"), ExplicitLoading]
        public CurrencyObject CurrencyObject
        {
            // ExplicitLoading asks XPO to load the referenced currency together with the user
            // instead of fetching it separately later.
            get => _CurrencyObject;
            // SetPropertyValue stores the value and tells XPO the property changed, so the
            // UnitOfWork saves it on commit. Because of the Association attribute, XPO also keeps
            // the matching collection on the referenced object in step. The same applies to every
            // reference setter below.
            set => SetPropertyValue(nameof(CurrencyObject), ref _CurrencyObject, value);
        }
        private CurrencyObject _CurrencyObject;

        /// <summary>
        /// Gets or sets the DefaultOrdinaryMarket assoication object.
        /// </summary>
        [Association("DefaultOrdinaryMarketObject-DefaultOrdinaryMarketUserObjects"), ExplicitLoading]
        public MarketObject DefaultOrdinaryMarketObject
        {
            // Two references share the MarketObject type; their distinct association names keep
            // the ordinary-market and FX-market links apart on the market side.
            get => _DefaultOrdinaryMarketObject;
            set => SetPropertyValue(nameof(DefaultOrdinaryMarketObject), ref _DefaultOrdinaryMarketObject, value);
        }
        private MarketObject _DefaultOrdinaryMarketObject;

        /// <summary>
        /// Gets or sets the DefaultFxMarket assoication object.
        /// </summary>
        [Association("DefaultFxMarketObject-DefaultFxMarketUserObjects"), ExplicitLoading]
        public MarketObject DefaultFxMarketObject
        {
            get => _DefaultFxMarketObject;
            set => SetPropertyValue(nameof(DefaultFxMarketObject), ref _DefaultFxMarketObject, value);
        }
        private MarketObject _DefaultFxMarketObject;

        /// <summary>
        /// Gets or sets the DefaultBrokerageFormula assoication object.
        /// </summary>
        [Association("DefaultBrokerageFormulaObject-DefaultBrokerageFormulaUserObjects"), ExplicitLoading]
        public BrokerageFormulaObject DefaultBrokerageFormulaObject
        {
            // The default brokerage formula is a single reference, so each user has at most one;
            // clearing it only needs a null assignment.
            get => _DefaultBrokerageFormulaObject;
            set => SetPropertyValue(nameof(DefaultBrokerageFormulaObject), ref _DefaultBrokerageFormulaObject, value);
        }
        private BrokerageFormulaObject _DefaultBrokerageFormulaObject;

        /// <summary>
        /// Gets or sets the DefaultShareInstrumentFormula assoication object.
        /// </summary>
        [Association("DefaultShareInstrumentFormulaObject-DefaultShareInstrumentFormulaUserObjects"), ExplicitLoading]
        public InstrumentFormulaObject DefaultShareInstrumentFormulaObject
        {
            // Four references point at InstrumentFormulaObject, one per instrument kind, and each
            // is paired with its own inverse collection through a separate association name.
            get => _DefaultShareInstrumentFormulaObject;
            set => SetPropertyValue(nameof(DefaultShareInstrumentFormulaObject), ref _DefaultShareInstrumentFormulaObject, value);
        }
        private InstrumentFormulaObject _DefaultShareInstrumentFormulaObject;

        /// <summary>
        /// Gets or sets the DefaultShareMarginInstrumentFormula assoication object.
        /// </summary>
        [Association("DefaultShareMarginInstrumentFormulaObject-DefaultShareMarginInstrumentFormulaUserObjects"), ExplicitLoading]
        public InstrumentFormulaObject DefaultShareMarginInstrumentFormulaObject
        {
            get => _DefaultShareMarginInstrumentFormulaObject;
            set => SetPropertyValue(nameof(DefaultShareMarginInstrumentFormulaObject), ref _DefaultShareMarginInstrumentFormulaObject, value);
        }
        private InstrumentFormulaObject _DefaultShareMarginInstrumentFormulaObject;

        /// <summary>
        /// Gets or sets the DefaultFuturesInstrumentFormula assoication object.
        /// </summary>
        [Association("DefaultFuturesInstrumentFormulaObject-DefaultFuturesInstrumentFormulaUserObjects"), ExplicitLoading]
        public InstrumentFormulaObject DefaultFuturesInstrumentFormulaObject
        {
            get => _DefaultFuturesInstrumentFormulaObject;
            set => SetPropertyValue(nameof(DefaultFuturesInstrumentFormulaObject), ref _DefaultFuturesInstrumentFormulaObject, value);
        }
        private InstrumentFormulaObject _DefaultFuturesInstrumentFormulaObject;

        /// <summary>
        /// Gets or sets the DefaultForexInstrumentFormula assoication object.
        /// </summary>
        [Association("DefaultForexInstrumentFormulaObject-DefaultForexInstrumentFormulaUserObjects"), ExplicitLoading]
        public InstrumentFormulaObject DefaultForexInstrumentFormulaObject
        {
            get => _DefaultForexInstrumentFormulaObject;
            set => SetPropertyValue(nameof(DefaultForexInstrumentFormulaObject), ref _DefaultForexInstrumentFormulaObject, value);
        }
        private InstrumentFormulaObject _DefaultForexInstrumentFormulaObject;

        /// <summary>
        /// Gets or sets the DefaultAccount assoication object.
        /// </summary>
        [Association("DefaultAccountObject-DefaultAccountUserObjects"), ExplicitLoading]
        public AccountObject DefaultAccountObject
        {
            get => _DefaultAccountObject;
            set => SetPropertyValue(nameof(DefaultAccountObject), ref _DefaultAccountObject, value);
        }
        private AccountObject _DefaultAccountObject;

        /// <summary>
        /// Gets or sets the name of the User.
        /// </summary>
        [Indexed(Unique = true), Size(64)]
        public string Name
        {
            // Size(64) sets the stored column length for the name.
            get => _Name;
            set => SetPropertyValue(nameof(Name), ref _Name, value);
        }
        private string _Name;

        /// <summary>
        /// Gets or sets a value indicating whether this UserObject is the default.
        /// </summary>
        [Indexed]
        public bool IsDefault
        {
            // Changing this flag on one user does not clear it on any other user; that has to be
            // done by the caller.
            get => _IsDefault;
            set => SetPropertyValue(nameof(IsDefault), ref _IsDefault, value);
        }
        private bool _IsDefault;

        /// <summary>
        /// Gets or sets the UserObject <see cref="Description"/>.
        /// </summary>
        [Size(2048)]
        public string Description
        {
            // Size(2048) sets the column length; this setter does not check the length of the text
            // it is given.
            get => _Description;
            set => SetPropertyValue(nameof(Description), ref _Description, value);
        }
        private string _Description;
    }
}
