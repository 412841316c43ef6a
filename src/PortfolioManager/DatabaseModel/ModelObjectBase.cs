/*
 * Supplies the common base for persistent model objects: each instance gets a process-wide
 * temporary key, creation and update timestamps, and a private store for per-member collections. A
 * per-type map of property dependencies is computed once per type and shared by all instances;
 * through it, a change to one property raises change notifications for the properties that depend
 * on it. Criteria expressions and persistent-alias members can be evaluated in memory against the
 * object. Saving or loading raises a Reset object-change event unless the object is invalidated.
 * The nested FieldsClass builds criteria operands for the timestamps.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.PortfolioObjects;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.Util.Xpo;

namespace PortfolioManager.DatabaseModel
{
    [NonPersistent]
    public class ModelObjectBase : LightModelObjectBase
    {
        static ModelObjectBase()
        {
            // Keyed by runtime type and shared by all subclasses and threads.
            propertyNotifiers = new ConcurrentDictionary<Type, IReadOnlyDictionary<string, IReadOnlyCollection<string>>>();
        }

        public ModelObjectBase(UnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            this.customPropertyStore = new Dictionary<XPMemberInfo, object>();
            // Interlocked.Increment gives each instance a distinct number even when objects are
            // created on several threads at once; the first instance gets 1, the next 2, and so
            // on.
            var objectId = Interlocked.Increment(ref objectIDGenerator);
            this.temporaryKey = new TemporaryKey(objectId);

            // Set here as well as in AfterConstruction because loaded objects do not run
            // AfterConstruction, and OnChanged reads this map without a null check.
            EnsurePropertyNotifiers();
        }

        public override void AfterConstruction()
        {
            DateTime now = DateTime.MinValue;
            base.AfterConstruction();
            EnsurePropertyNotifiers();
            // Both timestamps take a single local DateTime.Now reading, so a new object starts
            // with CreatedAt equal to UpdatedAt.
            this.CreatedAt = now = DateTime.Now;
            this.UpdatedAt = now;
        }

        protected virtual XPObservableCollection<T> CreateCollection<T>(XPMemberInfo property)
        {
            XPObservableCollection<T> result = new XPObservableCollection<T>(this.Session, this, property);
            // Takes the collection off the finalization queue, so the garbage collector will not
            // run its finalizer.
            GC.SuppressFinalize(result);

            return result;
        }

        protected XPObservableCollection<T> CreateCollection<T>(string memberName) where T : class
        {
            XPMemberInfo property = this.ClassInfo.GetMember(memberName);
            return this.CreateCollection<T>(property);
        }

        /// <summary>
        /// Returns the collection cached for this member, creating and storing it on the first call
        /// so later calls share one instance; a value of another type stored under the same member
        /// would make the cast throw.
        /// </summary>
        protected XPObservableCollection<T> GetCollection<T>(string memberName) where T : class
        {
            XPMemberInfo property = this.ClassInfo.GetMember(memberName);
            this.CustomPropertyStore.TryGetValue(property, out object value);
            XPObservableCollection<T> result = (XPObservableCollection<T>)value;
            if (result == null)
            {
                result = this.CreateCollection<T>(property);
                this.CustomPropertyStore[property] = result;
            }

            return result;
        }

        private void EnsurePropertyNotifiers()
        {
            if (this.propertyNotifier == null)
            {
                Type currentType = this.GetType();
                // If two threads race here, the factory may run twice, but GetOrAdd keeps only one
                // result and every instance of the type shares it.
                this.propertyNotifier = propertyNotifiers.GetOrAdd(currentType, type => BindingHelper.GetDependencies(type));
            }
        }

        protected void OnChanged(string propertyName)
        {
            this.OnChanged(propertyName, null, null);
        }

        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            base.OnChanged(propertyName, oldValue, newValue);

            // Each dependent property is raised through this same override, so dependencies chain:
            // if the map lists B under A and C under B, a change to A raises A, then B, then C,
            // with null old and new values for B and C.
            if (this.propertyNotifier.ContainsKey(propertyName))
            {
                foreach (var notify in this.propertyNotifier[propertyName])
                {
                    this.OnChanged(notify);
                }
            }
        }

        public object Evaluate(CriteriaOperator expression)
        {
            var descriptor = this.ClassInfo.GetEvaluatorContextDescriptor();
            // Evaluates in memory against this object, using the session's case-sensitivity and
            // its registered custom function operators.
            return new ExpressionEvaluator(descriptor, expression, this.Session.CaseSensitive, this.Session.Dictionary.CustomFunctionOperators).Evaluate(this);
        }

        public object Evaluate(string expression)
        {
            var op = CriteriaOperator.Parse(expression);
            return this.Evaluate(op);
        }

        public object EvaluateAlias(string memberName)
        {
            var member = this.ClassInfo.GetMember(memberName);
            // Reads the member's PersistentAlias expression and evaluates it against this object
            // instead of in a database query.
            var attr = (PersistentAliasAttribute)member.GetAttributeInfo(typeof(PersistentAliasAttribute));
            return this.Evaluate(attr.AliasExpression);
        }

        protected override void OnSaved()
        {
            base.OnSaved();

            // Invalidated objects skip the Reset notification; otherwise listeners are told the
            // whole object may have changed.
            if (this.IsInvalidated)
            {
                return;
            }

            this.TriggerObjectChanged(new ObjectChangeEventArgs(this.Session, this, ObjectChangeReason.Reset));
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();

            if (this.IsInvalidated)
            {
                return;
            }

            this.TriggerObjectChanged(new ObjectChangeEventArgs(this.Session, this, ObjectChangeReason.Reset));
        }

        protected Dictionary<XPMemberInfo, object> CustomPropertyStore => this.customPropertyStore;

        [NonPersistent]
        public PropertyChangedLinks PropertyChangedLinks
        {
            get
            {
                if (this.propertyChangedLinks == null)
                {
                    // Created on first use, with RaisePropertyChangedEvent passed in as the
                    // callback for raising this object's change events.
                    this.propertyChangedLinks = new PropertyChangedLinks(this.RaisePropertyChangedEvent);
                }

                return this.propertyChangedLinks;
            }
        }

        [NonPersistent, Browsable(false)]
        public object This => this;

        [NonPersistent]
        public UnitOfWork UnitOfWork => (UnitOfWork)Session;

        /// <summary>
        /// True for zero or positive Oid values and false for any negative one.
        /// </summary>
        [NonPersistent]
        public bool IsOidValid => (this.Oid) >= 0;

        [NonPersistent]
        public TemporaryKey TemporaryKey => this.temporaryKey;

        public DateTime CreatedAt
        {
            get => this.createdAt;
            set => this.SetPropertyValue(nameof(this.CreatedAt), ref this.createdAt, value);
        }

        public DateTime UpdatedAt
        {
            get => this.updatedAt;
            set => this.SetPropertyValue(nameof(this.UpdatedAt), ref this.updatedAt, value);
        }

        public class FieldsClass : LightModelObjectBase.FieldsClass
        {
            public FieldsClass()
            {
            }

            public FieldsClass(string propertyName) : base(propertyName)
            {
            }

            /// <summary>
            /// Each read builds a new operand from the timestamp's name passed through
            /// GetNestedName.
            /// </summary>
            public OperandProperty CreatedAt => new OperandProperty(GetNestedName(nameof(ModelObjectBase.CreatedAt)));
            public OperandProperty UpdatedAt => new OperandProperty(GetNestedName(nameof(ModelObjectBase.UpdatedAt)));
        }
        public static FieldsClass Fields => fields;

        private readonly Dictionary<XPMemberInfo, object> customPropertyStore;
        private static readonly ConcurrentDictionary<Type, IReadOnlyDictionary<string,IReadOnlyCollection<string>>> propertyNotifiers;
        private IReadOnlyDictionary<string, IReadOnlyCollection<string>> propertyNotifier;
        private PropertyChangedLinks propertyChangedLinks;
        private static int objectIDGenerator;
        private readonly TemporaryKey temporaryKey;
        private DateTime createdAt;
        private DateTime updatedAt;
        private static readonly FieldsClass fields = new FieldsClass();
    }

}
