/*
 * Stores a named calculation formula for one instrument type together with its aggregated
 * output-field formulas. Users reference a formula through four separate associations, one for
 * each kind of default: share, share margin, futures and forex. IsDefaultForCurrentUser is
 * evaluated from those four lists against CurrentUserObjectId(). Callers refresh that flag through
 * OnIsDefaultForCurrentUserChanged, because the property has no backing field.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel {
    public class InstrumentFormulaObject : ModelObjectBase {
        public InstrumentFormulaObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<InstrumentFormulaObject> typeSafeInstrumentFormulaObjectId;
        private string name;
        private string description;
        private InstrumentType instrumentType;

        /// <summary>
        /// Runs only for new objects. Because Name carries a unique index, at most one saved
        /// formula can keep this empty default name.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            Name = string.Empty;
        }

        [NonPersistent]
        public TypeSafeObjectID<InstrumentFormulaObject> TypeSafeInstrumentFormulaObjectID {
            get {
                // The cast result is cached on first access, so repeated reads return the same ID
                // object.
                if (ReferenceEquals(typeSafeInstrumentFormulaObjectId, null)) {
                    typeSafeInstrumentFormulaObjectId = (TypeSafeObjectID<InstrumentFormulaObject>)this;
                }
                return typeSafeInstrumentFormulaObjectId;
            }
        }

        /// <summary>
        /// Each association name must match the attribute on the UserObject end. Keeping four
        /// separate lists lets a formula be the default share formula for one user and the default
        /// forex formula for another.
        /// </summary>
        [Association("DefaultShareInstrumentFormulaObject-DefaultShareInstrumentFormulaUserObjects")]
        public IList<UserObject> DefaultShareInstrumentFormulaUserObjects {
            get { return GetList<UserObject>(nameof(DefaultShareInstrumentFormulaUserObjects)); }
        }

        [Association("DefaultShareMarginInstrumentFormulaObject-DefaultShareMarginInstrumentFormulaUserObjects")]
        public IList<UserObject> DefaultShareMarginInstrumentFormulaUserObjects {
            get { return GetList<UserObject>(nameof(DefaultShareMarginInstrumentFormulaUserObjects)); }
        }

        [Association("DefaultFuturesInstrumentFormulaObject-DefaultFuturesInstrumentFormulaUserObjects")]
        public IList<UserObject> DefaultFuturesInstrumentFormulaUserObjects {
            get { return GetList<UserObject>(nameof(DefaultFuturesInstrumentFormulaUserObjects)); }
        }

        [Association("DefaultForexInstrumentFormulaObject-DefaultForexInstrumentFormulaUserObjects")]
        public IList<UserObject> DefaultForexInstrumentFormulaUserObjects {
            get { return GetList<UserObject>(nameof(DefaultForexInstrumentFormulaUserObjects)); }
        }

        /// <summary>
        /// Aggregated: the output field formulas are deleted together with their formula.
        /// </summary>
        [Aggregated]
        [Association("InstrumentFormulaObject-OutputFieldFormulaObjects")]
        public IList<OutputFieldFormulaObject> OutputFieldFormulaObjects {
            get { return GetList<OutputFieldFormulaObject>(nameof(OutputFieldFormulaObjects)); }
        }

        /// <summary>
        /// Each of the four clauses filters one list down to the user whose Oid equals
        /// CurrentUserObjectId(), and Single() yields that user or null. For example, if the user
        /// appears only in the futures list, the third clause is non-null and the result is true.
        /// If the user appears in none of the lists, the result is false.
        /// </summary>
        [PersistentAlias("(DefaultShareInstrumentFormulaUserObjects[Oid = CurrentUserObjectId()].Single() is not null) or \r\n            (DefaultShareMarginInstrumentFormulaUserObjects[Oid = CurrentUserObjectId()].Single() is not null) or\r\n            (DefaultFuturesInstrumentFormulaUserObjects[Oid = CurrentUserObjectId()].Single() is not null) or \r\n            (DefaultForexInstrumentFormulaUserObjects[Oid = CurrentUserObjectId()].Single() is not null)")]
        public bool IsDefaultForCurrentUser {
            // Convert.ToBoolean turns a null result into false, where a direct cast would throw.
            get { return Convert.ToBoolean(EvaluateAlias(nameof(IsDefaultForCurrentUser))); }
        }

        /// <summary>
        /// Because IsDefaultForCurrentUser is computed, bindings only re-read it after this is
        /// called.
        /// </summary>
        public void OnIsDefaultForCurrentUserChanged() {
            OnChanged(nameof(IsDefaultForCurrentUser));
        }

        /// <summary>
        /// The value is limited to 64 characters and must be unique across all formulas.
        /// </summary>
        [Size(64)]
        [Indexed(Unique = true)]
        public string Name {
            get { return name; }
            set { SetPropertyValue(nameof(Name), ref name, value); }
        }

        [Size(2048)]
        public string Description {
            get { return description; }
            set { SetPropertyValue(nameof(Description), ref description, value); }
        }

        public InstrumentType InstrumentType {
            get { return instrumentType; }
            set { SetPropertyValue(nameof(InstrumentType), ref instrumentType, value); }
        }
    }
}
