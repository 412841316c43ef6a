/*
 * Persists a named user-defined grid with a target type and owns its CustomGridColumnObject
 * columns through an aggregated association, so deleting a grid also deletes its columns. Changes
 * pass through SetPropertyValue into the UnitOfWork given to the constructor.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System.Collections.Generic;

namespace PortfolioManager.DatabaseModel {
    public class CustomGridObject : ModelObjectBase {
        public CustomGridObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Built from this object on first access, then reused; it is not stored.
        /// </summary>
        TypeSafeObjectID<CustomGridObject> typeSafeCustomGridObjectID;
        [NonPersistent]
        public TypeSafeObjectID<CustomGridObject> TypeSafeCustomGridObjectID {
            get {
                if (typeSafeCustomGridObjectID == null)
                    typeSafeCustomGridObjectID = this;
                return typeSafeCustomGridObjectID;
            }
        }

        [Association(@"CustomGridObject-CustomGridColumnObjects"), Aggregated]
        public IList<CustomGridColumnObject> CustomGridColumnObjects {
            get { return GetList<CustomGridColumnObject>("CustomGridColumnObjects"); }
        }

        /// <summary>
        /// Runs only for newly created grids, so Name starts as an empty string instead of null.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            Name = string.Empty;
        }

        CustomGridTargetType fCustomGridTargetType;
        public CustomGridTargetType CustomGridTargetType {
            get {
                return fCustomGridTargetType;
            }
            set {
                SetPropertyValue("CustomGridTargetType", ref fCustomGridTargetType, value);
            }
        }

        string fName;
        /// <summary>
        /// Unlike a column's name, this index covers Name alone, so grid names are unique across
        /// the whole table, including rows marked deleted. Names are limited to 64 characters.
        /// </summary>
        [Indexed(Unique = true), Size(64)]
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
    }
}
