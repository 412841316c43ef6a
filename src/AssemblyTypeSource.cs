/*
 * Yields a ComponentVersion for each loadable type in one assembly that carries
 * SchemaVersionAttribute, built from the attribute's version and description plus the type. An
 * optional namespace filter keeps only types whose namespace matches it exactly. An empty result
 * throws NoTypesFoundException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

internal sealed class AssemblyTypeSource : IItemProvider
{
	private readonly Assembly assembly;
	private readonly string namespaceName;

	public AssemblyTypeSource(Assembly assembly, string namespaceName = null)
	{
		// A null assembly is rejected here, while a null namespace means types from every
		// namespace are kept.
		if (assembly == null)
			throw new ArgumentNullException(ResourceStrings.Lookup(-467642502));
		this.assembly = assembly;
		this.namespaceName = namespaceName;
	}

	public IEnumerable<ComponentVersion> GetItems()
	{
		var source = from typeInfo in TypeLoader.GetLoadableTypes(this.assembly).Select(type => type.GetTypeInfo())
					 select new TypeAttributeEntry<TypeInfo, SchemaVersionAttribute>(typeInfo, typeInfo.GetCustomAttribute<SchemaVersionAttribute>()) into entry
					 where entry.GetValue() != null
					 where this.IsInNamespace(entry)
					 select new ComponentVersion(entry.GetValue().Version, entry.GetValue().Description, entry.GetKey());
		// The query is deferred, so Any runs it once here and every enumeration of the returned
		// sequence runs it again.
		if (!source.Any<ComponentVersion>())
		{
			throw new NoTypesFoundException(ResourceStrings.Lookup(-467642511) + this.assembly.GetName().Name + ResourceStrings.Lookup(-467642572));
		}
		return source;
	}

	private bool IsInNamespace(TypeAttributeEntry<TypeInfo, SchemaVersionAttribute> entry)
	{
		if (this.namespaceName != null)
		{
			return entry.GetKey().Namespace == this.namespaceName;
		}
		return true;
	}
}
