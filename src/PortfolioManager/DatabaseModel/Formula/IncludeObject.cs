/*
 * Persists one named block of code that belongs to a FormulaObject through the
 * FormulaObject-IncludeObjects association. Its Order value sequences it among the other includes.
 * Copies go through the static Map, which copies Name, Order and Code but not the owning
 * FormulaObject.
 */
#region Using Directives

using DevExpress.Xpo;



using PortfolioManager.Core;

#endregion

namespace PortfolioManager.DatabaseModel.Formula
{
	public partial class IncludeObject : ModelObjectBase, IOrdered
	{
        public IncludeObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        #region Fields
        TypeSafeObjectID<IncludeObject> typeSafeIncludeObjectID;

        FormulaObject formulaObject;
        string name;
        int order;
        string code;
        #endregion

        #region Properties
        [NonPersistent]
		public TypeSafeObjectID<IncludeObject> TypeSafeIncludeObjectID
		{
			get
			{
				// Converted from this object on first read and cached in the field; it is not
				// stored.
				if (typeSafeIncludeObjectID == null) typeSafeIncludeObjectID = this;
				return typeSafeIncludeObjectID;
			}
		}

        [Association("FormulaObject-IncludeObjects")]
        public FormulaObject FormulaObject
        {
            get
            {
                return formulaObject;
            }

            set
            {
                SetPropertyValue(nameof(FormulaObject), ref this.formulaObject, value);
            }
        }

        /// <summary>
        /// The unique index spans Name, the owning formula and XPO's GCRecord deletion marker. The
        /// same Name can therefore appear under different formulas or on a soft-deleted include.
        /// </summary>
        [Indexed("FormulaObject;GCRecord", Unique = true), Size(64)]
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                SetPropertyValue(nameof(Name), ref name, value);
            }
        }

        public int Order
        {
            get
            {
                return order;
            }

            set
            {
                SetPropertyValue(nameof(Order), ref order, value);
            }
        }

        [Size(65536)]
        public string Code
        {
            get
            {
                return code;
            }

            set
            {
                SetPropertyValue(nameof(Code), ref code, value);
            }
        }
        #endregion

        #region Methods
        public IncludeObject CreateIncludeObjectCopy()
        {
            // The copy shares this UnitOfWork but has no FormulaObject until the caller sets one.
            // Setting it also adds the copy to that formula's IncludeObjects, because XPO keeps
            // both ends of the association in sync.
            IncludeObject includeObject = new IncludeObject(UnitOfWork);

            IncludeObject.Map(includeObject, this);

            return includeObject;
        }

        public void MapFrom(IncludeObject includeObject)
        {
            IncludeObject.Map(this, includeObject);
        }

        public static void Map(IncludeObject destinationIncludeObject,
                               IncludeObject sourceIncludeObject)
        {
            destinationIncludeObject.Name  = sourceIncludeObject.Name;
            destinationIncludeObject.Order = sourceIncludeObject.Order;
            destinationIncludeObject.Code  = sourceIncludeObject.Code;
        }
        #endregion
    }
}
