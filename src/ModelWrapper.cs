using System;

internal sealed class ModelWrapper : ValueAccessorBase
{
	private TypedValue model;

	public ModelWrapper()
		: base(ValueTypeCode.Model)
	{
	}
		
	public TypedValue GetModel()
	{
		return this.model;
	}
		
	public void SetModel(TypedValue value)
	{
		this.model = value;
	}
		
	public override TypedValue Combine(TypedValue other)
	{
		this.SetValueType(other.GetValueType());
		// Only a value with type code 5 can be combined; any other code throws after the value
		// type was already overwritten.
		if (other.GetTypeCode() == 5)
		{
			this.SetModel(((ModelWrapper)other).GetModel());
		}
		else
		{
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
		
	/// <summary>
	/// The clone shares the same model reference rather than copying it.
	/// </summary>
	public override TypedValue Clone()
	{
		ModelWrapper clone = new ModelWrapper();
		clone.SetModel(this.GetModel());
		clone.SetValueType(this.GetValueType());
		return clone;
	}
}
