using System.Globalization;

internal abstract class FunctionBase : FormulaExpression, IFunctionInvoker
{
	private readonly ExecutionScope definition;

	private readonly string[] parameterNames;

	private readonly bool isVarArgs;

	public abstract FormulaValue Invoke(FormulaValue target, FormulaValue[] arguments);

	protected FunctionBase(Context context, string[] parameterNames, ExecutionScope definition, bool isVarArgs)
		: base(context)
	{
		this.parameterNames = parameterNames;
		this.definition = definition;
		this.isVarArgs = isVarArgs;
	}

	public override string GetFunctionName()
	{
		return ResourceStrings.Lookup(-467445082);
	}

	public ExecutionScope GetDefinition()
	{
		return definition;
	}

	public string[] GetParameterNames()
	{
		return parameterNames;
	}

	public bool IsVarArgs()
	{
		return isVarArgs;
	}

	/// <summary>
	/// Walks from the value's expression along GetParent links and reports true if the chain reaches the
	/// resolved target expression.
	/// </summary>
	public virtual bool HasLoop(FormulaValue value)
	{
		FormulaExpression current = value.TryCast<FormulaExpression>();
		if (current == null)
		{
			return false;
		}
		FormulaValue target = this.ResolveName(ResourceStrings.Lookup(-467440455));
		// The resolved target must satisfy IsExtended; otherwise the error message includes its converted
		// value.
		if (!target.IsExtended())
		{
			string message = string.Format(ResourceStrings.Lookup(-467445071), FormulaTypeConversion.ToText(target));
			throw new ErrorDetailException(this.GetContext().GetTypeError(), message);
		}
		FormulaExpression targetExpression = target.AsExtended();
		if (targetExpression == null)
		{
			throw new ErrorDetailException(this.GetContext().GetTypeError());
		}
		// Terminates only when GetParent returns null or the target is met; a cyclic chain not
		// containing the target never ends.
		while (true)
		{
			current = current.GetParent();
			if (current == null)
			{
				break;
			}
			if (ReferenceEquals(current, targetExpression))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Numeric indices resolve as their invariant-culture names, so 3 becomes "3" regardless of
	/// locale.
	/// </summary>
	public override FormulaValue ResolveIndex(uint index)
	{
		return ResolveName(index.ToString(CultureInfo.InvariantCulture));
	}

	public override FormulaValue ResolveName(string name)
	{
		FormulaValue result = base.ResolveName(name);
		FunctionBase function = result.TryCast<FunctionBase>();
		// For this one name, a var-args function result is rejected with an error.
		if (name == ResourceStrings.Lookup(-467440484))
		{
			if (function != null && function.IsVarArgs())
			{
				throw new ErrorDetailException(this.GetContext().GetTypeError());
			}
		}
		return result;
	}
}
