/*
 * Persists a user alert: a type, a unique name, a description, a condition formula and a message
 * formula, each formula with its own aggregated list of saved values, plus the results the alert
 * produced. Users subscribe through a many-to-many UserObjects collection, and IsActive uses a
 * criteria expression to report whether the current user is among them. Because that flag depends
 * on the collection, OnLoading reloads an already loaded collection whenever the object's data is
 * loaded again, and code that changes subscriptions raises OnIsActiveChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Drawing;
using DevExpress.Xpo.Helpers;
using PortfolioManager.Core.ComponentModel;
using PortfolioManager.Core.ComponentModel.SimpleComponent;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;

namespace PortfolioManager.DatabaseModel
{
    public class AlertObject : ModelObjectBase
    {
        public AlertObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Sets no defaults of its own, so a new alert starts with null name, description and
        /// formulas.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        /// <summary>
        /// Cached typed identifier, built on the first read of TypeSafeAlertObjectID.
        /// </summary>
        private TypeSafeObjectID<AlertObject> _typeSafeAlertObjectID;

        [NonPersistent]
        public TypeSafeObjectID<AlertObject> TypeSafeAlertObjectID
        {
            get
            {
                if (this._typeSafeAlertObjectID == null)
                {
                    // The object converts itself into the typed ID once, and later reads return
                    // the cached instance.
                    this._typeSafeAlertObjectID = this;
                }
                return this._typeSafeAlertObjectID;
            }
        }
        
        /// <summary>
        /// Both saved-value lists hold the same element type but use separate association names,
        /// which keeps condition values apart from message values; XPO deletes both lists along
        /// with the alert.
        /// </summary>
        [Association("ConditionFormulaAlertObject-ConditionFormulaSavedValueObjects")]
        [Aggregated]
        public IList<SavedValueBaseObject> ConditionFormulaSavedValueObjects
        {
            get { return GetList<SavedValueBaseObject>("ConditionFormulaSavedValueObjects"); }
        }

        [Association("MessageFormulaAlertObject-MessageFormulaSavedValueObjects")]
        [Aggregated]
        public IList<SavedValueBaseObject> MessageFormulaSavedValueObjects
        {
            get { return GetList<SavedValueBaseObject>("MessageFormulaSavedValueObjects"); }
        }
        
        /// <summary>
        /// Unlike the two saved-value lists, this list is not aggregated, so its results are not
        /// deleted together with the alert.
        /// </summary>
        [Association("AlertObject-AlertResultObjects")]
        public IList<AlertResultObject> AlertResultObjects
        {
            get { return GetList<AlertResultObject>("AlertResultObjects"); }
        }

        /// <summary>
        /// Many-to-many link; UserObject must declare the same association name for XPO to pair the
        /// two collections.
        /// </summary>
        [Association("UserObjects-AlertObjects")]
        public XPCollection<UserObject> UserObjects
        {
            get { return GetCollection<UserObject>("UserObjects"); }
        }

        /// <summary>
        /// True when a user whose Oid equals CurrentUserObjectId() is in UserObjects; the value is
        /// evaluated through EvaluateAlias and never stored.
        /// </summary>
        [PersistentAlias("UserObjects[Oid = CurrentUserObjectId()].Single() is not null")]
        public Boolean IsActive
        {
            get { return Convert.ToBoolean(EvaluateAlias("IsActive")); }
        }

        /// <summary>
        /// The alias has no setter, so code that adds the current user to UserObjects or removes
        /// them must call this for bound views to refresh IsActive.
        /// </summary>
        public void OnIsActiveChanged()
        {
            OnChanged("IsActive");
        }

        public AlertType AlertType
        {
            get { return this._alertType; }
            set { base.SetPropertyValue("AlertType", ref this._alertType, value); }
        }
        private AlertType _alertType;

        [Size(64)]
        [Indexed("GCRecord", Unique = true)]
        public string Name
        {
            // The 64-character column has a unique index over Name and GCRecord, so no two live
            // alerts may share a name across all users, while deleted alerts carry a GCRecord
            // value and do not block reuse of the name.
            get { return this._name; }
            set { base.SetPropertyValue("Name", ref this._name, value); }
        }
        private string _name;

        [Size(2048)]
        public string Description
        {
            get { return this._description; }
            set { base.SetPropertyValue("Description", ref this._description, value); }
        }
        private string _description;

        [Association("ConditionFormulaObject-ConditionAlertObjects")]
        public FormulaObject ConditionFormulaObject
        {
            // The backing field _formulaObject holds the condition formula, not the message
            // formula.
            get { return this._formulaObject; }
            set { base.SetPropertyValue("ConditionFormulaObject", ref this._formulaObject, value); }
        }
        private FormulaObject _formulaObject;
        
        [Association("MessageFormulaObject-MessageAlertObjects")]
        public FormulaObject MessageFormulaObject
        {
            get { return this._messageFormulaObject; }
            set { base.SetPropertyValue("MessageFormulaObject", ref this._messageFormulaObject, value); }
        }
        private FormulaObject _messageFormulaObject;		
        
        protected override void OnLoading()
        {
            // XPO calls OnLoading when the object's fields are read from the store, including on a
            // reload; a collection loaded earlier would otherwise keep stale subscribers, and
            // IsActive would disagree with the store. A collection that was never loaded is left
            // alone and is fetched on first access.
            if (this.UserObjects.IsLoaded)
                this.UserObjects.Reload();
            base.OnLoading();
        }
    }
}
