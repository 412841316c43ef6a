/*
 * Base for typed values at an index whose untyped GetValue and SetValue always throw
 * InvalidOperationException.
 */
using System;

internal abstract class ValueAccessorBase : TypedValue
{
	protected ValueAccessorBase(int index)
		: base(index)
	{
	}

	public override object GetValue()
	{
		throw new InvalidOperationException();
	}

	public override void SetValue(object value)
	{
		throw new InvalidOperationException();
	}
}
