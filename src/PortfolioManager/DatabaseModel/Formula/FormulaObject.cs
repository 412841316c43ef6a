/*
 * Persists a named formula: its source Code, a Description, and a DomainKey that is resolved
 * against DomainCatalog. It also owns aggregated child collections (parameters, includes, alerts,
 * output fields, grid columns, trade expenses and currency maps), which XPO deletes together with
 * the formula. New objects start with an empty Name and Code. CreateFormulaObjectCopy and MapFrom
 * both go through the static Map, which copies only four scalar fields, so no child collection
 * travels with a copy.
 */
#region Using Directives

using DevExpress.Xpo;

using PortfolioManager.Formula.Parameter;

using System;

using System.Collections;
using System.Collections.Generic;

using PortfolioManager.Core;

#endregion

namespace PortfolioManager.DatabaseModel.Formula
{
	public partial class FormulaObject : ModelObjectBase
	{
        public FormulaObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        #region Fields
        TypeSafeObjectID<FormulaObject> typeSafeFormulaObjectID;

        string name;
        int domainKey;
        string description;
        string code;
        #endregion

        #region Properties
        [NonPersistent]
		public TypeSafeObjectID<FormulaObject> TypeSafeFormulaObjectID
		{
			get
			{
				if (typeSafeFormulaObjectID == null) typeSafeFormulaObjectID = this;
				return typeSafeFormulaObjectID;
			}
		}

        /// <summary>
        /// Aggregated makes these children owned by the formula and deleted with it. Each
        /// association name pairs with the matching reference property on the child class.
        /// </summary>
        [Association("FormulaObject-CurrencyConversionMapObjects"), Aggregated]
        public IList<CurrencyConversionMapObject> CurrencyConversionMapObjects { get { return GetList<CurrencyConversionMapObject>(nameof(CurrencyConversionMapObjects)); } }

        [Association("ConditionFormulaObject-ConditionAlertObjects"), Aggregated]
        public IList<AlertObject> ConditionAlertObjects { get { return GetList<AlertObject>(nameof(ConditionAlertObjects)); } }

        [Aggregated, Association("MessageFormulaObject-MessageAlertObjects")]
        public IList<AlertObject> MessageAlertObjects { get { return GetList<AlertObject>(nameof(MessageAlertObjects)); } }

        [Aggregated, Association("FormulaObject-OutputFieldFormulaObjects")]
        public IList<OutputFieldFormulaObject> OutputFieldFormulaObjects { get { return GetList<OutputFieldFormulaObject>(nameof(OutputFieldFormulaObjects)); } }

        /// <summary>
        /// ExplicitLoading asks XPO to fetch these children together with the owning formula when
        /// it is loaded.
        /// </summary>
        [ExplicitLoading()]
        [Association("FormulaObject-ParameterBaseObjects"), Aggregated]
        public IList<ParameterBaseObject> ParameterBaseObjects { get { return GetList<ParameterBaseObject>(nameof(ParameterBaseObjects)); } }

        [ExplicitLoading()]
        [Association("FormulaObject-IncludeObjects"), Aggregated]
        public IList<IncludeObject> IncludeObjects
        {
            get
            {
                return GetList<IncludeObject>(nameof(IncludeObjects));
            }
        }

        [Association("FormulaObject-CustomGridColumnObjects"), Aggregated]
        public IList<CustomGridColumnObject> CustomGridColumnObjects { get { return GetList<CustomGridColumnObject>(nameof(CustomGridColumnObjects)); } }

        [Association("FormulaObject-TradeExpenseFormulaObjects"), Aggregated]
        public IList<TradeExpenseFormulaObject> TradeExpenseFormulaObjects { get { return GetList<TradeExpenseFormulaObject>(nameof(TradeExpenseFormulaObjects)); } }
        
        /// <summary>
        /// The unique index stops two stored formulas from sharing a Name, so a copy from
        /// CreateFormulaObjectCopy needs a new Name before commit. Size(64) caps the length.
        /// </summary>
        [Indexed(Unique = true), Size(64)]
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

        [FieldLabel("DomainKey")]
        [NonPersistent]
        public BaseDomainEntry BaseDomainEntry
        {
            get
            {
                // Resolved on every read from the current DomainCatalog. A DomainKey with no
                // entry, including the int default 0 of a new object if 0 is not registered,
                // throws InvalidOperationException.
                if (DomainCatalog.Current().TryGetEntry(DomainKey, out BaseDomainEntry baseDomainEntry)) return baseDomainEntry;
                else throw new InvalidOperationException("The domain key is not supported");
            }
        }

        public int DomainKey
        {
            get
            {
                return domainKey;
            }

            set
            {
                SetPropertyValue(nameof(DomainKey), ref domainKey, value);
            }
        }

        [Size(2048)]
        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                SetPropertyValue(nameof(Description), ref this.description, value);
            }
        }

        /// <summary>
        /// Size(65536) gives the formula source a large column. Included code is stored separately
        /// in IncludeObjects.
        /// </summary>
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
        public override void AfterConstruction()
        {
            // XPO calls AfterConstruction only for newly created objects, not for objects loaded
            // from the database, so these defaults never overwrite stored values.
            base.AfterConstruction();

            Name = String.Empty;
            Code = String.Empty;
        }

        public FormulaObject CreateFormulaObjectCopy()
        {
            // The copy is created in the same UnitOfWork, so it is saved when that unit commits.
            FormulaObject formulaObject = new FormulaObject(UnitOfWork);

            FormulaObject.Map(formulaObject, this);

            return formulaObject;
        }

        public void MapFrom(FormulaObject formulaObject)
        {
            FormulaObject.Map(this, formulaObject);
        }

        public static void Map(FormulaObject destinationFormulaObject,
                               FormulaObject sourceFormulaObject)
        {
            // Only scalar fields are copied; the child collections stay with each object.
            destinationFormulaObject.Name         = sourceFormulaObject.Name;
            destinationFormulaObject.Description  = sourceFormulaObject.Description;
            destinationFormulaObject.DomainKey    = sourceFormulaObject.DomainKey;
            destinationFormulaObject.Code         = sourceFormulaObject.Code;
        }
        #endregion
    }
}
