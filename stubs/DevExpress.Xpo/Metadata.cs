// Stands in for DevExpress.Xpo.Metadata (XPDictionary, ReflectionDictionary, XPClassInfo, XPMemberInfo,
// ValueConverter) and DevExpress.Xpo.Metadata.Helpers (ServiceField): class and member descriptions read by
// reflection from the persistent classes and their mapping attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.Metadata.Helpers;

namespace DevExpress.Xpo.Metadata
{
    /// <summary>Converts a member's value to the type kept in the database and back.</summary>
    public abstract class ValueConverter
    {
        public abstract Type StorageType { get; }

        public abstract object ConvertToStorageType(object value);

        public abstract object ConvertFromStorageType(object value);
    }

    /// <summary>The set of class descriptions that sessions of one data layer share.</summary>
    public abstract class XPDictionary
    {
        private readonly Dictionary<Type, XPClassInfo> classes = new Dictionary<Type, XPClassInfo>();
        private readonly HashSet<Assembly> collectedAssemblies = new HashSet<Assembly>();
        private readonly object sync = new object();

        /// <summary>Functions handed to every evaluation besides those registered on CriteriaOperator.</summary>
        public ICollection<ICustomFunctionOperator> CustomFunctionOperators { get; } = new List<ICustomFunctionOperator>();

        public ICollection Classes
        {
            get
            {
                lock (sync)
                {
                    return classes.Values.ToList();
                }
            }
        }

        public XPClassInfo GetClassInfo(Type classType)
        {
            if (classType == null)
            {
                throw new ArgumentNullException(nameof(classType));
            }
            lock (sync)
            {
                CollectAssembly(classType.Assembly);
                return GetOrAdd(classType);
            }
        }

        public XPClassInfo GetClassInfo(object theObject) => GetClassInfo(theObject.GetType());

        public XPClassInfo QueryClassInfo(Type classType)
        {
            return classType != null && IsPersistentType(classType) ? GetClassInfo(classType) : null;
        }

        public void CollectClassInfos(params Assembly[] assemblies)
        {
            lock (sync)
            {
                foreach (var assembly in assemblies)
                {
                    CollectAssembly(assembly);
                }
            }
        }

        public void CollectClassInfos(params Type[] types)
        {
            foreach (var type in types)
            {
                GetClassInfo(type);
            }
        }

        /// <summary>The classes with a table that hold objects of the given class: itself and its descendants.</summary>
        internal IList<XPClassInfo> GetStoredClasses(XPClassInfo classInfo)
        {
            lock (sync)
            {
                return classes.Values.Where(c => c.HasTable && classInfo.ClassType.IsAssignableFrom(c.ClassType))
                    .OrderBy(c => c.FullName, StringComparer.Ordinal).ToList();
            }
        }

        internal static bool IsPersistentType(Type type)
        {
            return type.IsClass && !type.IsGenericTypeDefinition && typeof(PersistentBase).IsAssignableFrom(type)
                   && type != typeof(PersistentBase);
        }

        private void CollectAssembly(Assembly assembly)
        {
            if (!collectedAssemblies.Add(assembly))
            {
                return;
            }
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            foreach (var type in types)
            {
                if (IsPersistentType(type))
                {
                    GetOrAdd(type);
                }
            }
        }

        private XPClassInfo GetOrAdd(Type type)
        {
            if (!classes.TryGetValue(type, out var info))
            {
                info = new XPClassInfo(this, type);
                classes.Add(type, info);
            }
            return info;
        }
    }

    /// <summary>A dictionary filled by reflection over the persistent classes.</summary>
    public class ReflectionDictionary : XPDictionary
    {
    }

    /// <summary>Description of one persistent (or non-persistent base) class.</summary>
    public class XPClassInfo
    {
        private readonly List<Attribute> addedAttributes = new List<Attribute>();
        private List<XPMemberInfo> members;
        private Dictionary<string, XPMemberInfo> membersByName;
        private readonly object sync = new object();

        internal XPClassInfo(XPDictionary dictionary, Type classType)
        {
            Dictionary = dictionary;
            ClassType = classType;
        }

        public XPDictionary Dictionary { get; }

        public Type ClassType { get; }

        public string FullName => ClassType.FullName;

        public string TableName
        {
            get
            {
                var attribute = addedAttributes.OfType<PersistentAttribute>().LastOrDefault()
                                ?? (PersistentAttribute)Attribute.GetCustomAttribute(ClassType, typeof(PersistentAttribute), false);
                return string.IsNullOrEmpty(attribute?.MapTo) ? ClassType.Name : attribute.MapTo;
            }
        }

        /// <summary>False for classes marked [NonPersistent] themselves (their descendants may still be stored).</summary>
        public bool IsPersistent => !ClassType.IsDefined(typeof(NonPersistentAttribute), false);

        /// <summary>Each persistent, non-abstract class has its own table holding all of its columns.</summary>
        internal bool HasTable => IsPersistent && !ClassType.IsAbstract;

        public XPClassInfo BaseClass => XPDictionary.IsPersistentType(ClassType.BaseType) ? Dictionary.GetClassInfo(ClassType.BaseType) : null;

        internal bool IsDeferredDeletion =>
            ((DeferredDeletionAttribute)FindAttributeInfo(typeof(DeferredDeletionAttribute)))?.Enabled ?? false;

        public void AddAttribute(Attribute attribute)
        {
            lock (sync)
            {
                addedAttributes.Add(attribute);
            }
        }

        public bool HasAttribute(Type attributeType) => FindAttributeInfo(attributeType) != null;

        public Attribute FindAttributeInfo(Type attributeType)
        {
            lock (sync)
            {
                var added = addedAttributes.LastOrDefault(attributeType.IsInstanceOfType);
                if (added != null)
                {
                    return added;
                }
            }
            return Attribute.GetCustomAttribute(ClassType, attributeType, true);
        }

        public bool IsAssignableTo(XPClassInfo other) => other.ClassType.IsAssignableFrom(ClassType);

        public ICollection<XPMemberInfo> Members => EnsureMembers();

        public ICollection<XPMemberInfo> PersistentProperties => EnsureMembers().Where(m => m.IsPersistent).ToList();

        public ICollection<XPMemberInfo> CollectionProperties => EnsureMembers().Where(m => m.IsAssociationList).ToList();

        public XPMemberInfo KeyProperty => EnsureMembers().FirstOrDefault(m => m.IsKey);

        /// <summary>Returns the member; an unknown name throws.</summary>
        public XPMemberInfo GetMember(string memberName)
        {
            return FindMember(memberName)
                   ?? throw new ArgumentException($"Member '{memberName}' is not found in class '{FullName}'.", nameof(memberName));
        }

        public XPMemberInfo FindMember(string memberName)
        {
            EnsureMembers();
            return memberName != null && membersByName.TryGetValue(memberName, out var member) ? member : null;
        }

        public object CreateNewObject(Session session)
        {
            return Session.Construct(this, session);
        }

        public object CreateObject(Session session) => CreateNewObject(session);

        /// <summary>Evaluates criteria and aliases against objects of this class.</summary>
        public EvaluatorContextDescriptor GetEvaluatorContextDescriptor()
        {
            return new XPEvaluatorContextDescriptor(this);
        }

        public override string ToString() => FullName;

        private List<XPMemberInfo> EnsureMembers()
        {
            lock (sync)
            {
                if (members != null)
                {
                    return members;
                }
                var list = new List<XPMemberInfo>();
                var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                // The most derived declaration wins where a property is hidden with `new`.
                var properties = ClassType.GetProperties(flags)
                    .Where(p => p.GetIndexParameters().Length == 0 && p.DeclaringType != typeof(PersistentBase)
                                && p.DeclaringType.IsSubclassOf(typeof(PersistentBase)))
                    .Where(p => (p.GetMethod?.IsPublic ?? false) || p.IsDefined(typeof(PersistentAttribute), true))
                    .GroupBy(p => p.Name)
                    .Select(g => g.OrderByDescending(p => Depth(p.DeclaringType)).First());
                foreach (var property in properties)
                {
                    list.Add(new XPMemberInfo(this, property));
                }
                if (IsDeferredDeletion)
                {
                    list.Add(new ServiceField(this, ServiceField.GCRecordName, typeof(int?)));
                }
                list.Add(new ServiceField(this, ServiceField.OptimisticLockFieldName, typeof(int)));
                membersByName = list.GroupBy(m => m.Name).ToDictionary(g => g.Key, g => g.First());
                members = list;
                return members;
            }
        }

        private static int Depth(Type type)
        {
            int depth = 0;
            for (var t = type; t != null; t = t.BaseType)
            {
                depth++;
            }
            return depth;
        }
    }

    /// <summary>Description of one member of a class: a stored column, a reference, an association list or an alias.</summary>
    public class XPMemberInfo
    {
        private readonly PropertyInfo property;

        internal XPMemberInfo(XPClassInfo owner, string name, Type memberType)
        {
            Owner = owner;
            Name = name;
            MemberType = memberType;
            IsPersistent = true;
            MappingField = name;
        }

        internal XPMemberInfo(XPClassInfo owner, PropertyInfo property)
        {
            this.property = property;
            Owner = owner;
            Name = property.Name;
            MemberType = property.PropertyType;
            var key = (KeyAttribute)GetAttributeInfo(typeof(KeyAttribute));
            IsKey = key != null;
            IsAutoGenerate = key?.AutoGenerate ?? false;
            AssociationName = ((AssociationAttribute)GetAttributeInfo(typeof(AssociationAttribute)))?.Name;
            IsAggregated = HasAttribute(typeof(AggregatedAttribute));
            IsAliased = HasAttribute(typeof(PersistentAliasAttribute));
            var converterAttribute = (ValueConverterAttribute)GetAttributeInfo(typeof(ValueConverterAttribute));
            Converter = converterAttribute?.Converter;
            MappingField = ((PersistentAttribute)GetAttributeInfo(typeof(PersistentAttribute)))?.MapTo ?? Name;
            Size = ((SizeAttribute)GetAttributeInfo(typeof(SizeAttribute)))?.Size ?? SizeAttribute.DefaultStringMappingFieldSize;
            DbTypeName = ((DbTypeAttribute)GetAttributeInfo(typeof(DbTypeAttribute)))?.DbColumnTypeName;

            var elementType = GetElementType(MemberType);
            if (AssociationName != null && elementType != null && XPDictionary.IsPersistentType(elementType))
            {
                IsAssociationList = true;
                collectionElementType = elementType;
            }
            else if (!HasAttribute(typeof(NonPersistentAttribute)) && !IsAliased
                     && (property.GetSetMethod(true) != null || HasAttribute(typeof(PersistentAttribute))))
            {
                IsPersistent = XPDictionary.IsPersistentType(MemberType) || Converter != null || IsSimpleType(MemberType);
            }
        }

        private readonly Type collectionElementType;

        public XPClassInfo Owner { get; }

        public string Name { get; }

        public Type MemberType { get; }

        public bool IsPersistent { get; }

        public bool IsKey { get; }

        public bool IsAutoGenerate { get; }

        public bool IsAssociationList { get; }

        public bool IsAssociation => AssociationName != null;

        public bool IsAggregated { get; }

        public bool IsAliased { get; }

        public bool IsReadOnly => property == null || property.GetSetMethod(true) == null;

        public string AssociationName { get; }

        public string MappingField { get; }

        public int Size { get; }

        public string DbTypeName { get; }

        public ValueConverter Converter { get; }

        /// <summary>The class referenced by a persistent reference member; null for other members.</summary>
        public XPClassInfo ReferenceType =>
            referenceType ??= IsPersistent && XPDictionary.IsPersistentType(MemberType) ? Owner.Dictionary.GetClassInfo(MemberType) : null;

        private XPClassInfo referenceType;
        private XPMemberInfo associatedMember;
        private bool associatedMemberKnown;

        public XPClassInfo CollectionElementType =>
            collectionElementType == null ? null : Owner.Dictionary.GetClassInfo(collectionElementType);

        /// <summary>The other end of the association: the reference for a list, the list for a reference.</summary>
        public XPMemberInfo GetAssociatedMember()
        {
            if (!associatedMemberKnown)
            {
                associatedMember = FindAssociatedMember();
                associatedMemberKnown = true;
            }
            return associatedMember;
        }

        private XPMemberInfo FindAssociatedMember()
        {
            if (AssociationName == null)
            {
                return null;
            }
            var other = IsAssociationList ? CollectionElementType : ReferenceType;
            var members = other?.Members.Where(m => m.AssociationName == AssociationName && m != this).ToList();
            // A list pairs with a reference (one-to-many) or, failing that, with another list (many-to-many).
            return members?.FirstOrDefault(m => m.IsAssociationList != IsAssociationList)
                   ?? (IsAssociationList ? members?.FirstOrDefault(m => m.IsAssociationList) : null);
        }

        /// <summary>A list whose other end is a list too: the pairs are kept in a link table.</summary>
        public bool IsManyToMany => IsAssociationList && (GetAssociatedMember()?.IsAssociationList ?? false);

        public virtual object GetValue(object theObject) => property.GetValue(theObject);

        public virtual void SetValue(object theObject, object theValue)
        {
            if (property.GetSetMethod(true) == null)
            {
                throw new InvalidOperationException($"Member '{Name}' of '{Owner.FullName}' is read-only.");
            }
            property.SetValue(theObject, theValue);
        }

        /// <summary>True when the member was changed since the object was loaded or last saved.</summary>
        public bool GetModified(object theObject) => ((PersistentBase)theObject).IsMemberModified(this);

        /// <summary>The value before the first change since loading or saving; the current value when unchanged.</summary>
        public object GetOldValue(object theObject) => ((PersistentBase)theObject).GetMemberOldValue(this);

        public bool HasAttribute(Type attributeType) => GetAttributeInfo(attributeType) != null;

        public Attribute GetAttributeInfo(Type attributeType) =>
            property == null ? null : Attribute.GetCustomAttribute(property, attributeType, true);

        public override string ToString() => Owner.FullName + "." + Name;

        internal static Type GetElementType(Type type)
        {
            if (type == typeof(string) || type == typeof(byte[]))
            {
                return null;
            }
            var enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable?.GetGenericArguments()[0];
        }

        internal static bool IsSimpleType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                   || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(byte[]);
        }
    }
}

namespace DevExpress.Xpo.Metadata.Helpers
{
    /// <summary>A column the store keeps for its own use: GCRecord (deferred deletion) and OptimisticLockField.</summary>
    public class ServiceField : XPMemberInfo
    {
        public const string GCRecordName = "GCRecord";
        public const string OptimisticLockFieldName = "OptimisticLockField";

        internal ServiceField(XPClassInfo owner, string name, Type memberType)
            : base(owner, name, memberType)
        {
        }

        public override object GetValue(object theObject)
        {
            var persistent = (PersistentBase)theObject;
            return Name == GCRecordName ? (object)persistent.GCRecord : persistent.LockValue;
        }

        public override void SetValue(object theObject, object theValue)
        {
            var persistent = (PersistentBase)theObject;
            if (Name == GCRecordName)
            {
                persistent.GCRecordValue = theValue == null ? (int?)null : Convert.ToInt32(theValue);
            }
            else
            {
                persistent.LockValue = theValue == null ? 0 : Convert.ToInt32(theValue);
            }
        }
    }
}
