/*
 * Persistent XPO object for one note. It holds a title, long text, a timestamp, a note type and an
 * owner type. It can link to a user, an open trade and a close trade through associations. Each
 * property setter goes through SetPropertyValue so XPO tracks changes. The creation time is
 * stamped only when a new object is constructed. A type-safe ID wrapper is built lazily from the
 * object and cached.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PortfolioManager.Core;
using System;

namespace PortfolioManager.DatabaseModel.TradingNote
{
    public class TradingNoteObject : ModelObjectBase
    {
        public TradingNoteObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // Inside this class, the property is of type DateTime, so "DateTime.Now" resolves to
            // the static member of System.DateTime. It stores local time, not UTC, and runs only
            // for new objects, so loaded notes keep their saved time.
            DateTime = DateTime.Now;
        }

        [NonPersistent]
        public TypeSafeObjectID<TradingNoteObject> TypeSafeTradingNoteObjectID
        {
            get
            {
                // Created from this object on first access and then reused for every later read.
                if(_TypeSafeTradingNoteObjectID == null)
                {
                    _TypeSafeTradingNoteObjectID = this;
                }
                return _TypeSafeTradingNoteObjectID;
            }
        }
        private TypeSafeObjectID<TradingNoteObject> _TypeSafeTradingNoteObjectID;

        [Association("UserObject-TradingNoteObjects")]
        public UserObject UserObject
        {
            get => _UserObject;
            set => SetPropertyValue(nameof(UserObject), ref _UserObject, value);
        }
        private UserObject _UserObject;

        /// <summary>
        /// Kept apart from the two trade links below. Nothing here forces it to match which of
        /// those links is set.
        /// </summary>
        public TradingNoteOwnerType TradingNoteOwnerType
        {
            get => _TradingNoteOwnerType;
            set => SetPropertyValue(nameof(TradingNoteOwnerType), ref _TradingNoteOwnerType, value);
        }
        private TradingNoteOwnerType _TradingNoteOwnerType;

        /// <summary>
        /// Both trade links are optional references. Nothing in this class requires either one, or
        /// both, to be set.
        /// </summary>
        [Association("OpenTradeBaseObject-TradingNoteObjects")]
        public OpenTradeBaseObject OpenTradeBaseObject
        {
            get => _OpenTradeBaseObject;
            set => SetPropertyValue(nameof(OpenTradeBaseObject), ref _OpenTradeBaseObject, value);
        }
        private OpenTradeBaseObject _OpenTradeBaseObject;

        [Association("CloseTradeBaseObject-TradingNoteObjects")]
        public CloseTradeBaseObject CloseTradeBaseObject
        {
            get => _CloseTradeBaseObject;
            set => SetPropertyValue(nameof(CloseTradeBaseObject), ref _CloseTradeBaseObject, value);
        }
        private CloseTradeBaseObject _CloseTradeBaseObject;

        public TradingNoteType TradingNoteType
        {
            get => _TradingNoteType;
            set => SetPropertyValue(nameof(TradingNoteType), ref _TradingNoteType, value);
        }
        private TradingNoteType _TradingNoteType;

        public DateTime DateTime
        {
            get => _DateTime;
            set => SetPropertyValue(nameof(DateTime), ref _DateTime, value);
        }
        private DateTime _DateTime;

        [Size(256)]
        public string Title
        {
            get => _Title;
            set => SetPropertyValue(nameof(Title), ref _Title, value);
        }
        private string _Title;

		/// <summary>
		/// Allows notes up to 65536 characters, far above the 256-character Title limit.
		/// </summary>
		[Size(65536)]
		public string Text
        {
            get => _Text;
            set => SetPropertyValue(nameof(Text), ref _Text, value);
        }
        private string _Text;
    }
}
