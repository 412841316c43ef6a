using System;

/// <summary>
/// Holds a type and defers its readable name until TypePrettyPrinted is first read.
/// </summary>
public sealed class ReturnTypeDescriptor
{
	private readonly Type targetType;
		
	private readonly DeferredValue<string> prettyName;
		
	public ReturnTypeDescriptor(Type type)
	{
		this.targetType = type;
		this.prettyName = new DeferredValue<string>(() => TypeNameMap.GetTypeName(type));
	}
		
	public Type GetTargetType()
	{
		return this.targetType;
	}
		
	public string TypePrettyPrinted
	{
		get
		{
			return this.prettyName.Value;
		}
	}
}
