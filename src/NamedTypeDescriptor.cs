using PortfolioManager.Util;
using System;

/// <summary>
/// Pairs a name with a declared type; the readable type name is only looked up on first read of
/// TypePrettyPrinted.
/// </summary>
public sealed class NamedTypeDescriptor
{
	private readonly string name;
		
	private readonly Type declaredType;
		
	private readonly DeferredValue<string> prettyName;
		
	public NamedTypeDescriptor(Type type, string name)
	{
		this.declaredType = type;
		this.name = name;
		// The lambda captures the constructor argument, so the lookup runs once on demand.
		this.prettyName = new DeferredValue<string>(() => TypeNameMap.GetTypeName(type));
	}
		
	public string Name
	{
		get
		{
			return this.name;
		}
	}
		
	public Type GetDeclaredType()
	{
		return this.declaredType;
	}
		
	public string TypePrettyPrinted
	{
		get
		{
			return this.prettyName.Value;
		}
	}
}
