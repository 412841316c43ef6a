using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using PortfolioManager.BusinessModel;
using PortfolioManager.Formula.Core;

public sealed class FunctionRegistry
{
	private static readonly Dictionary<string, FunctionInfo> _FunctionInfos;

	/// <summary>
	/// Filled once per process, and the dictionary is never refreshed afterwards.
	/// </summary>
	static FunctionRegistry()
	{
		_FunctionInfos = new Dictionary<string, FunctionInfo>();

		FillFunctionInfos(FunctionInfos);
	}

	public static Dictionary<string, FunctionInfo> FunctionInfos => _FunctionInfos;

	private static void FillFunctionInfos(Dictionary<string, FunctionInfo> functionInfos)
	{
		string key = default;
		// Each allowed IFunction type in this assembly is expected to expose static Evaluate and
		// CreateEvaluateDelegate methods. If either is missing, GetMethod returns null and the
		// loop fails.
		foreach (var function in ReflectionExtensions.GetTypesAssignableTo(ReflectionExtensions.ExecutingAssembly(), typeof(IFunction)).Where(x => FormulaTypeRegistry.GetRegistry().IsAllowed(x)))
		{
			key = FunctionAttributes.GetName(function);
			var description = FunctionAttributes.GetDescription(function);
			var parameterNames = FunctionAttributes.GetParameterNames(function);
			var evaluate = function.GetMethod(nameof(MoneyFormatFunction.Evaluate));
			var parameters = evaluate.GetParameters();
			// Drops the state parameter so only the formula-visible arguments remain. For
			// MoneyFormatFunction, (state, Currency, decimal) becomes [Currency, decimal].
			var parameterTypes = parameters.Where(p => !p.ParameterType.IsAssignableFrom(typeof(IBusinessModelState))).Select(p => p.ParameterType).ToBufferedList();
			var returnType = evaluate.ReturnType;
			var createEvaluateDelegate = function.GetMethod(nameof(MoneyFormatFunction.CreateEvaluateDelegate));
			var functionInfo = new FunctionInfo(key, description, returnType, parameterTypes, parameterNames, BuildDelegate(createEvaluateDelegate));

			// Add throws on a duplicate name, so two functions reporting the same name stop the
			// static constructor.
			functionInfos.Add(key, functionInfo);
		}
	}

	/// <summary>
	/// Compiles a call to the static factory, turning each invocation into a direct call instead of
	/// reflection.
	/// </summary>
	private static System.Func<IBusinessModelState, System.Delegate> BuildDelegate(MethodInfo createdelegate)
	{
		var state = Expression.Parameter(typeof(IBusinessModelState), "state");

		var func = Expression.Lambda <System.Func<IBusinessModelState, System.Delegate>>(Expression.Call(null, createdelegate, state), state).Compile();

		return func;
	}
}
