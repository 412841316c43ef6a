/*
 * Evaluates an expression supplied by an IExpressionSource2 as a call, inside a fresh execution
 * scope on the evaluator. Invoke first turns the incoming instance into a self value, then enters
 * a scope, registers the call with its arguments and evaluates. It maps the result status either
 * to a return value or to a thrown exception, and the scope is exited in every case. Create builds
 * a wrapper expression around a resolved target and passes it through Invoke.
 */
using System;

internal sealed class RemoteCallInvoker : FunctionBase, IExpressionCombiner
{
	private readonly IExpressionSource2 source;
	private readonly FormulaExpression target;

	public FormulaExpression GetTarget()
	{
		return target;
	}

	public override FormulaValue Invoke(FormulaValue instance,
		FormulaValue[] args)
	{
		using (var depthScope = new ThreadDepthScope2(IsVarArgs(), true))
		{
			FormulaValue self;

			// While depth tracking is active, the instance passes through unchanged.
			if (ThreadDepthScope2.IsTracking())
			{
				self = instance;
			}
			else if (ReferenceEquals(instance, StoreDefaults.DefaultSortOrder) || ReferenceEquals(instance, DefaultSettings.DefaultMode))
			{
				// The two sentinel instances are replaced by a fresh default expression from the
				// evaluator.
				self = (FormulaValue)(FormulaExpression)GetEvaluator().CreateDefaultExpression();
			}
			else if (!instance.IsDecimal())
			{
				// Non-decimal instances are converted before use, and decimals pass through as is.
				self = (FormulaValue)FormulaTypeConversion.Convert(GetEvaluator(), instance);
			}
			else
			{
				self = instance;
			}

			var scope = ExecutionScope.Create(GetEvaluator(), GetDefinition());

			// Without a term, a resource string stands in for the display name.
			var edp = source.GetTerm() != null
				? source.GetTerm().displayName
				: ResourceStrings.Lookup(-467444784);

			// This is paired with ExitScope in the finally block, so the scope is popped even when
			// evaluation or registration throws.
			GetEvaluator().EnterScope(scope, scope, self, edp);

			try
			{
				GetEvaluator().RegisterCall(CallKind.Remote, source.GetSelectedItems(), source.GetParameters(), this, args);

				var key = GetEvaluator().Evaluate(source.GetExpression());

				// An error result becomes an ErrorDetailException that carries the evaluator's
				// errors and the result's error details.
				if (key.GetStatus() == ResultKind.Error)
				{
					throw new ErrorDetailException(key.GetValueOrDefault())
						.WithErrors(GetEvaluator())
						.WithContext(key.GetErrorDetails());
				}

				if (key.GetStatus() == ResultKind.Exception)
				{
					// A captured exception is rethrown through its stored info.
					key.GetExceptionInfo().Throw();
				}

				if (key.GetStatus() == ResultKind.Success)
				{
					return key.GetValueOrDefault();
				}
			}
			finally
			{
				GetEvaluator().ExitScope();
			}

			// Any status other than Error, Exception or Success falls through to this sentinel.
			return StoreDefaults.DefaultSortOrder;
		}
	}


	public FormulaExpression Create(FormulaValue[] args)
	{
		var resolvedTarget = ResolveName(ResourceStrings.Lookup(-467440455)).As<FormulaExpression>();

		var ret = new FormulaExpression(GetEvaluator());

		ret.SetIsWrapper(true);

		// With no resolved target, the root's default expression becomes the inner expression.
		ret.SetInner(resolvedTarget ?? GetEvaluator().GetRoot().GetDefaultExpression());

		var result = this.Invoke((FormulaValue)ret, args).As<FormulaExpression>();

		// When the converted result is null, the wrapper itself is returned.
		return result is null ? ret : result;
	}
}
