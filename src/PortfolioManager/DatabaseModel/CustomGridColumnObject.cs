/*
 * Persists one column of a user-defined grid through XPO: each column belongs to one
 * CustomGridObject, may point at a FormulaObject, and owns SavedValueBaseObject records that are
 * deleted along with it. Every setter goes through SetPropertyValue so that the UnitOfWork passed
 * to the constructor records the change for its commit. AfterConstruction fills in defaults only
 * for newly created columns.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;
using System.Collections.Generic;

namespace PortfolioManager.DatabaseModel {
    public class CustomGridColumnObject : ModelObjectBase, ICustomGridColumn {
        public CustomGridColumnObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The ID is built from this object on the first read of the property below and reused
        /// after that; it is not persisted, so each load creates it again.
        /// </summary>
        TypeSafeObjectID<CustomGridColumnObject> typeSafeCustomGridColumnObjectID;
        [NonPersistent]
        public TypeSafeObjectID<CustomGridColumnObject> TypeSafeCustomGridColumnObjectID {
            get {
                if (typeSafeCustomGridColumnObjectID == null)
                    typeSafeCustomGridColumnObjectID = this;
                return typeSafeCustomGridColumnObjectID;
            }
        }

        /// <summary>
        /// Aggregated means that deleting the column also deletes its saved values. The association
        /// string must match the other end's, and the name passed to GetList must match this
        /// property.
        /// </summary>
        [Association(@"CustomGridColumnObject-SavedValueBaseObjects"), Aggregated]
        public IList<SavedValueBaseObject> SavedValueBaseObjects {
            get { return GetList<SavedValueBaseObject>("SavedValueBaseObjects"); }
        }

        /// <summary>
        /// XPO calls this only for new objects, not for ones loaded from the database, so existing
        /// rows keep their stored values. Name starts as an empty string rather than null.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            Name = string.Empty;
            IsEnabled = true;
            ColumnFormatType = ColumnFormatType.Standard;
        }

        bool fIsEnabled;
        public bool IsEnabled {
            get {
                return fIsEnabled;
            }
            set {
                SetPropertyValue("IsEnabled", ref fIsEnabled, value);
            }
        }

        CustomGridObject fCustomGridObject;
        [Association("CustomGridObject-CustomGridColumnObjects")]
        public CustomGridObject CustomGridObject {
            get { return fCustomGridObject; }
            set { SetPropertyValue("CustomGridObject", ref fCustomGridObject, value); }
        }

        FormulaObject fFormulaObject;
        [Association("FormulaObject-CustomGridColumnObjects")]
        public FormulaObject FormulaObject {
            get { return fFormulaObject; }
            set { SetPropertyValue("FormulaObject", ref fFormulaObject, value); }
        }

        int fOrder;
        public int Order {
            get {
                return fOrder;
            }
            set {
                SetPropertyValue("Order", ref fOrder, value);
            }
        }

        string fName;
        /// <summary>
        /// The unique index spans grid, GCRecord and name, so two live columns in the same grid
        /// cannot share a name, while a column marked deleted (GCRecord set) does not block reuse.
        /// Two new columns in one grid that still have the empty default name conflict with each
        /// other.
        /// </summary>
        [Indexed("CustomGridObject;GCRecord", Unique = true), Size(64)]
        public string Name {
            get {
                return fName;
            }
            set {
                SetPropertyValue("Name", ref fName, value);
            }
        }

        string fDescription;
        [Size(2048)]
        public string Description {
            get {
                return fDescription;
            }
            set {
                SetPropertyValue("Description", ref fDescription, value);
            }
        }
  

        private ColumnFormatType fColumnFormatType;
        public ColumnFormatType ColumnFormatType {
            get {
                return fColumnFormatType;
            }
            set {
                SetPropertyValue("ColumnFormatType", ref fColumnFormatType, value);
            }
        }
     
        ColumnValueType fColumnValueType;
        public ColumnValueType ColumnValueType {
            get {
                return fColumnValueType;
            }
            set {
                SetPropertyValue("ColumnValueType", ref fColumnValueType, value);
            }
        }
    }
}
