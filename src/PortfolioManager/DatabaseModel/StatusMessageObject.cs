/*
 * Persistent status message owned by a user, carrying a message type, a public flag, a short text
 * and a data payload of unlimited size. IsMarkedForDeletion lives only in memory: it is reset to
 * false when a new object is constructed and never reaches the database. FormattedMessage joins
 * the base class's CreatedAt with Message for display.
 */
using DevExpress.Xpo;

using PortfolioManager.Core;


namespace PortfolioManager.DatabaseModel
{
    public class StatusMessageObject : ModelObjectBase
    {
        public StatusMessageObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Created from this object on first read through an implicit conversion, then cached in
        /// this field; it is not persisted.
        /// </summary>
        TypeSafeObjectID<StatusMessageObject> typeSafeStatusMessageObjectID;
        [NonPersistent]
        public TypeSafeObjectID<StatusMessageObject> TypeSafeStatusMessageObjectID
        {
            get
            {
                if (typeSafeStatusMessageObjectID == null)
                    typeSafeStatusMessageObjectID = this;

                return typeSafeStatusMessageObjectID;
            }
        }


        /// <summary>
        /// XPO calls this only for newly created objects, not for ones loaded from the database.
        /// Loaded objects still start with false, because a bool field defaults to false.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            this.IsMarkedForDeletion = false;
        }


        bool isMarkedForDeletion;
        /// <summary>
        /// Because the flag is non-persistent, it is lost whenever the object is reloaded. It
        /// therefore only marks deletions for the lifetime of this in-memory instance.
        /// </summary>
        [NonPersistent]
        public bool IsMarkedForDeletion
        {
            get { return isMarkedForDeletion; }
            set { SetPropertyValue(nameof(IsMarkedForDeletion), ref isMarkedForDeletion, value); }
        }


        UserObject userObject;
        [Association(@"UserObject-StatusMessageObjects")]
        public UserObject UserObject
        {
            get { return userObject; }
            set { SetPropertyValue(nameof(UserObject), ref userObject, value); }
        }


        bool isPublic;
        public bool IsPublic
        {
            get { return isPublic; }
            set { SetPropertyValue(nameof(IsPublic), ref isPublic, value); }
        }


        MessageType messageType;
        public MessageType MessageType
        {
            get { return messageType; }
            set { SetPropertyValue(nameof(MessageType), ref messageType, value); }
        }


        /// <summary>
        /// The column is limited to 512 characters, while Data below has no size limit.
        /// </summary>
        [Size(512)]
        public string Message
        {
            get { return message; }
            set { SetPropertyValue(nameof(Message), ref message, value); }
        }
        string message;


        [Size(SizeAttribute.Unlimited)]
        public string Data
        {
            get { return data; }
            set { SetPropertyValue(nameof(Data), ref data, value); }
        }
        string data;


        /// <summary>
        /// Formatted message that can be shown on the UI.
        /// </summary>
        /// <remarks>
        /// This is a non-persistent property.
        /// </remarks>
        [NonPersistent]
        public string FormattedMessage => string.Format(@"{0}: {1}", this.CreatedAt, this.Message);
    }
}
