using System.Collections.Generic;
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel {
    /// <summary>
    /// Persists a named category of saved layouts for one user and one layout type, owning its
    /// LayoutObjects as aggregated children. It also keeps a copy of the original layout bytes. A
    /// composite unique index over user, layout type, deletion marker and identifier lets a
    /// category that is marked for deletion coexist with another that has the same identifier.
    /// </summary>
    public class LayoutCategoryObject : ModelObjectBase {
        public LayoutCategoryObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<LayoutCategoryObject> typeSafeLayoutCategoryObjectId;
        private UserObject userObject;
        private long? markedForDeletionRecord;
        private string identifier;
        private LayoutType layoutType;
        private byte[] originalLayoutData;

        public override void AfterConstruction() {
            base.AfterConstruction();
            Identifier = string.Empty;
        }

        [NonPersistent]
        public TypeSafeObjectID<LayoutCategoryObject> TypeSafeLayoutCategoryObjectID {
            get {
                // ReferenceEquals avoids any overloaded equality on the ID type; the converted ID
                // is built once and reused.
                if (ReferenceEquals(typeSafeLayoutCategoryObjectId, null)) {
                    typeSafeLayoutCategoryObjectId = (TypeSafeObjectID<LayoutCategoryObject>)this;
                }
                return typeSafeLayoutCategoryObjectId;
            }
        }

        /// <summary>
        /// Aggregated: the layouts are deleted together with their category.
        /// </summary>
        [Association("LayoutCategoryObject-LayoutObjects")]
        [Aggregated]
        public IList<LayoutObject> LayoutObjects {
            get { return GetList<LayoutObject>(nameof(LayoutObjects)); }
        }

        [Association("UserObject-LayoutCategoryObjects")]
        public UserObject UserObject {
            get { return userObject; }
            set { SetPropertyValue(nameof(UserObject), ref userObject, value); }
        }

        /// <summary>
        /// This value is part of the composite unique index on Identifier.
        /// </summary>
        [Indexed]
        public long? MarkedForDeletionRecord {
            get { return markedForDeletionRecord; }
            set { SetPropertyValue(nameof(MarkedForDeletionRecord), ref markedForDeletionRecord, value); }
        }

        /// <summary>
        /// Uniqueness applies to the combination of all four columns. The same user and layout type
        /// may therefore hold "Main" twice only if MarkedForDeletionRecord differs, for example 5
        /// and 6.
        /// </summary>
        [Indexed("UserObject;LayoutType;MarkedForDeletionRecord", Unique = true)]
        public string Identifier {
            get { return identifier; }
            set { SetPropertyValue(nameof(Identifier), ref identifier, value); }
        }

        public LayoutType LayoutType {
            get { return layoutType; }
            set { SetPropertyValue(nameof(LayoutType), ref layoutType, value); }
        }

        /// <summary>
        /// Only assigning a new array goes through SetPropertyValue. Editing the existing array's
        /// bytes in place bypasses the setter, so no change is recorded.
        /// </summary>
        public byte[] OriginalLayoutData {
            get { return originalLayoutData; }
            set { SetPropertyValue(nameof(OriginalLayoutData), ref originalLayoutData, value); }
        }
    }
}
