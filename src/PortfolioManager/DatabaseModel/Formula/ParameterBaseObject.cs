using DevExpress.Xpo;

using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
    /// <summary>
    /// Represents an instantiated parameter definition.
    /// </summary>
    public abstract class ParameterBaseObject : ModelObjectBase, IFormulaParameter
    {
        protected ParameterBaseObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        #region Private Members

        /// <summary>
        /// Built lazily from this object on first access and cached; not stored in the database.
        /// </summary>
        private TypeSafeObjectID<ParameterBaseObject> _typeSafeParameterBaseObjectID;
        private FormulaObject _formulaObject;
        private string _name;
        private string _description;

        #endregion

        #region Public Properties

        #region Model

        /// <summary>
        /// Gets the typesafe ID to reference the containing table in the database.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<ParameterBaseObject> TypeSafeParameterBaseObjectID => _typeSafeParameterBaseObjectID ?? (_typeSafeParameterBaseObjectID = this);

        /// <summary>
        /// Gets or sets the containing objectify formula.
        /// </summary>
        [Association("FormulaObject-ParameterBaseObjects")]
        public FormulaObject FormulaObject
        {
            // The association name must match the formula's parameter collection so XPO keeps both
            // sides in step.
            get => _formulaObject;
            // Setting the formula through SetPropertyValue also moves the parameter between
            // formula collections.
            set => SetPropertyValue(nameof(FormulaObject), ref _formulaObject, value);
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [Size(64)]
        [Indexed("FormulaObject;GCRecord", Unique = true)]
        public string Name { get => _name; set => SetPropertyValue(nameof(Name), ref _name, value); }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [Size(2048)]
        public string Description { get => _description; set => SetPropertyValue(nameof(Description), ref _description, value); }

        #endregion

        #endregion

        #region Public Members

        /// <summary>
        /// Gets the default value as an untyped object.
        /// </summary>
        [NonPersistent]
        public abstract object DefaultValueAsObject
        {
            // Each parameter type supplies its own default; for a market parameter this is always
            // null.
            get;
        }

        /// <summary>
        /// Create a copy of this parameter.
        /// </summary>
        public abstract ParameterBaseObject CreateParameterObjectCopy();

        /// <summary>
        /// Copies from another parameter.
        /// </summary>
        /// <param name="parameterBaseObject"></param>
        public abstract void MapFrom(ParameterBaseObject parameterBaseObject);

        /// <summary>
        /// Initialises a newly created parameter with an empty name.
        /// </summary>
        public override void AfterConstruction()
        {
            // The base initialisation must run first so the object is fully set up before its
            // properties are assigned.
            base.AfterConstruction();

            // Starting with an empty name avoids a null name; two new parameters on the same
            // formula still collide on the unique name index until one is renamed.
            Name = string.Empty;
        }

        #endregion

        #region Protected Memebrs

        /// <summary>
        /// Copies properties from another parameter base object to this one.
        /// </summary>
        /// <param name="destinationParameterObject"></param>
        /// <param name="sourceParameterObject"></param>
        public static void Map(ParameterBaseObject destinationParameterObject, ParameterBaseObject sourceParameterObject)
        {
            // The name is copied as is, so mapping onto a parameter under the same formula makes
            // the unique name index clash on commit unless one of them is renamed.
            destinationParameterObject.Name = sourceParameterObject.Name;
            // Only name and description are copied; the owning formula and saved values are left
            // as they were.
            destinationParameterObject.Description = sourceParameterObject.Description;
        }

        #endregion
    }
}
