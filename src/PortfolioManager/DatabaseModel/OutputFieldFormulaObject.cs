/*
 * Stores one configurable output field of a formula as an XPO persistent object, which can also
 * serve as a grid column through ICustomGridColumn. It links to a FormulaObject and an
 * InstrumentFormulaObject through two-way associations and owns the SavedValueBaseObjects recorded
 * for it. Its own fields hold the enable flag, ordering, category, name and description. New
 * instances start enabled with an empty name.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;
using System.Collections.Generic;

namespace PortfolioManager.DatabaseModel
{
    public class OutputFieldFormulaObject : ModelObjectBase, ICustomGridColumn
    {
        public OutputFieldFormulaObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Created from this object on first read and cached; it is NonPersistent, so it is not
        /// stored in the database.
        /// </summary>
        TypeSafeObjectID<OutputFieldFormulaObject> _TypeSafeOutputFieldFormulaObjectID;
        [NonPersistent]
        public TypeSafeObjectID<OutputFieldFormulaObject> TypeSafeOutputFieldFormulaObjectID
        {
            get
            {
                return this._TypeSafeOutputFieldFormulaObjectID ?? (
                this._TypeSafeOutputFieldFormulaObjectID = this);
            }
        }
        #region Associations
        /// <summary>
        /// Aggregated, so deleting this field through XPO also deletes its saved values.
        /// </summary>
        [DevExpress.Xpo.Aggregated()]
        [DevExpress.Xpo.Association("OutputFieldFormulaObject-SavedValueBaseObjects")]
        public IList<SavedValueBaseObject> SavedValueBaseObjects
        {
            get
            {
                return GetList<SavedValueBaseObject>(nameof(SavedValueBaseObjects));
            }
        }
        #endregion
        /// <summary>
        /// Both references are ends of named associations, so XPO updates the matching
        /// OutputFieldFormulaObjects collection on the FormulaObject or InstrumentFormulaObject
        /// when they change.
        /// </summary>
        FormulaObject _FormulaObject;
        [DevExpress.Xpo.Association("FormulaObject-OutputFieldFormulaObjects")]
        public FormulaObject FormulaObject
        {
            get
            {
                return this._FormulaObject;
            }
            set
            {
                base.SetPropertyValue(nameof(FormulaObject), ref this._FormulaObject, value);
            }
        }

        InstrumentFormulaObject _InstrumentFormulaObject;
        [DevExpress.Xpo.Association("InstrumentFormulaObject-OutputFieldFormulaObjects")]
        public InstrumentFormulaObject InstrumentFormulaObject
        {
            get
            {
                return this._InstrumentFormulaObject;
            }
            set
            {
                base.SetPropertyValue(nameof(InstrumentFormulaObject), ref this._InstrumentFormulaObject, value);
            }
        }
        bool _IsEnabled;
        public bool IsEnabled
        {
            get
            {
                return this._IsEnabled;
            }
            set
            {
                base.SetPropertyValue(nameof(IsEnabled), ref this._IsEnabled, value);
            }
        }
        int _Order;
        public int Order
        {
            get
            {
                return this._Order;
            }
            set
            {
                SetPropertyValue("Order", ref _Order, value);
            }
        }
        string _Category;
        /// <summary>
        /// The Category and Name columns hold at most 64 characters; Description below allows 2048.
        /// </summary>
        [Size(64)]
        public string Category
        {
            get
            {
                return this._Category;
            }
            set
            {
                SetPropertyValue("Category", ref _Category, value);
            }
        }
        string _Name;
        [DevExpress.Xpo.Size(64)]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                SetPropertyValue("Name", ref _Name, value);
            }
        }
        string _Description;

        [DevExpress.Xpo.Size(2048)]
        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                base.SetPropertyValue(nameof(Description), ref this._Description, value);
            }
        }
        /// <summary>
        /// Runs only for new objects: they start enabled, and Name starts as an empty string rather
        /// than null, while Order keeps its default of 0.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            this.IsEnabled = true;
            this.Name = string.Empty;
        }
    }
}
