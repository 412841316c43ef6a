// Stands in for the DevExpress XPO mapping attributes (DevExpress.Xpo namespace): they mark which classes and
// members are stored, under which names and sizes, and how associations and deletion behave.
using System;

namespace DevExpress.Xpo
{
    /// <summary>Stores a class or member; the optional name is the table or column name.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, Inherited = false)]
    public sealed class PersistentAttribute : Attribute
    {
        public PersistentAttribute()
        {
        }

        public PersistentAttribute(string mapTo)
        {
            MapTo = mapTo;
        }

        public string MapTo { get; }
    }

    /// <summary>Keeps a class (not its descendants) or a member out of the database.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, Inherited = false)]
    public sealed class NonPersistentAttribute : Attribute
    {
    }

    /// <summary>Length of a string column; <see cref="Unlimited"/> makes it a text blob.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class SizeAttribute : Attribute
    {
        public const int DefaultStringMappingFieldSize = 100;
        public const int Unlimited = -1;

        public SizeAttribute(int size)
        {
            Size = size;
        }

        public int Size { get; }
    }

    /// <summary>Column type written verbatim into CREATE TABLE, e.g. "decimal(18, 6)".</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class DbTypeAttribute : Attribute
    {
        public DbTypeAttribute(string dbColumnTypeName)
        {
            DbColumnTypeName = dbColumnTypeName;
        }

        public string DbColumnTypeName { get; }
    }

    /// <summary>Index on the member's column, plus the ';'-separated additional members.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class IndexedAttribute : Attribute
    {
        public IndexedAttribute()
        {
        }

        public IndexedAttribute(string additionalFields)
        {
            AdditionalFields = additionalFields;
        }

        public string AdditionalFields { get; }

        public bool Unique { get; set; }
    }

    /// <summary>Class-level indexes; each string names ';'-separated members.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IndicesAttribute : Attribute
    {
        public IndicesAttribute(params string[] indices)
        {
            Indices = indices ?? new string[0];
        }

        public string[] Indices { get; }
    }

    /// <summary>Marks the key member; AutoGenerate lets the store assign it on the first commit.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class KeyAttribute : Attribute
    {
        public KeyAttribute()
        {
        }

        public KeyAttribute(bool autoGenerate)
        {
            AutoGenerate = autoGenerate;
        }

        public bool AutoGenerate { get; set; }
    }

    /// <summary>One end of a one-to-many association; both ends carry the same name.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class AssociationAttribute : Attribute
    {
        public AssociationAttribute()
        {
        }

        public AssociationAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>The referenced objects (or collection items) are deleted with their owner.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class AggregatedAttribute : Attribute
    {
    }

    /// <summary>Accepted for compatibility: references are always loaded with their owner here.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ExplicitLoadingAttribute : Attribute
    {
        public ExplicitLoadingAttribute()
        {
        }

        public ExplicitLoadingAttribute(int depth)
        {
            Depth = depth;
        }

        public int Depth { get; }
    }

    /// <summary>A calculated member whose value is the criteria expression, evaluated on the object.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PersistentAliasAttribute : Attribute
    {
        public PersistentAliasAttribute(string aliasExpression)
        {
            AliasExpression = aliasExpression;
        }

        public string AliasExpression { get; }
    }

    /// <summary>With true, Delete marks the row (GCRecord) instead of removing it.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class DeferredDeletionAttribute : Attribute
    {
        public DeferredDeletionAttribute()
            : this(true)
        {
        }

        public DeferredDeletionAttribute(bool enabled)
        {
            Enabled = enabled;
        }

        public bool Enabled { get; }
    }

    /// <summary>Stores the member through a <see cref="Metadata.ValueConverter"/>.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ValueConverterAttribute : Attribute
    {
        public ValueConverterAttribute(Type converterType)
        {
            ConverterType = converterType;
        }

        public Type ConverterType { get; }

        public Metadata.ValueConverter Converter => (Metadata.ValueConverter)Activator.CreateInstance(ConverterType);
    }
}
