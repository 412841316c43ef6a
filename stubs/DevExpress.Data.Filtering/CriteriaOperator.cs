// Stands in for DevExpress.Data.Filtering.CriteriaOperator: the base of every criteria node, the
// entry point of the text parser and the registry of custom functions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// A node of a criteria expression tree. Trees come from <see cref="Parse(string)"/>, from the
    /// node constructors, or from a delegate (<see cref="DelegateCriteriaOperator"/>).
    /// </summary>
    public abstract class CriteriaOperator
    {
        private static readonly object registryLock = new object();
        private static readonly Dictionary<string, ICustomFunctionOperator> customFunctions =
            new Dictionary<string, ICustomFunctionOperator>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Parses criteria text; a '?' stays an unbound <see cref="OperandParameter"/>.</summary>
        public static CriteriaOperator Parse(string criteria)
        {
            return CriteriaParser.Parse(criteria, null);
        }

        /// <summary>Parses criteria text, binding each positional '?' to the next of <paramref name="parameters"/>.</summary>
        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            return CriteriaParser.Parse(criteria, parameters);
        }

        /// <summary>Registers a function for every evaluator; a later function of the same name replaces the earlier.</summary>
        public static void RegisterCustomFunction(ICustomFunctionOperator customFunction)
        {
            if (customFunction == null)
            {
                throw new ArgumentNullException(nameof(customFunction));
            }

            lock (registryLock)
            {
                customFunctions[customFunction.Name] = customFunction;
            }
        }

        public static bool UnregisterCustomFunction(string functionName)
        {
            lock (registryLock)
            {
                return customFunctions.Remove(functionName);
            }
        }

        /// <summary>The registered function of that name (case ignored), or null.</summary>
        public static ICustomFunctionOperator GetCustomFunction(string functionName)
        {
            lock (registryLock)
            {
                return functionName != null && customFunctions.TryGetValue(functionName, out var function) ? function : null;
            }
        }

        public static ICustomFunctionOperator[] GetCustomFunctions()
        {
            lock (registryLock)
            {
                return customFunctions.Values.ToArray();
            }
        }

        /// <summary>Joins the operands that are not null with AND; null when none is left.</summary>
        public static CriteriaOperator And(params CriteriaOperator[] operands)
        {
            return GroupOperator.Combine(GroupOperatorType.And, operands);
        }

        /// <summary>Joins the operands that are not null with OR; null when none is left.</summary>
        public static CriteriaOperator Or(params CriteriaOperator[] operands)
        {
            return GroupOperator.Combine(GroupOperatorType.Or, operands);
        }

        public static string ToString(CriteriaOperator criteria)
        {
            return ReferenceEquals(criteria, null) ? string.Empty : criteria.ToString();
        }

        /// <summary>Criteria text that <see cref="Parse(string)"/> reads back (bound objects print as '?').</summary>
        public abstract override string ToString();

        /// <summary>Text of an operand, in parentheses when it is not a simple one.</summary>
        internal static string Wrap(CriteriaOperator operand)
        {
            if (ReferenceEquals(operand, null))
            {
                return "null";
            }

            var text = operand.ToString();
            return operand is OperandProperty || operand is OperandValue || operand is FunctionOperator || operand is AggregateOperand
                ? text
                : "(" + text + ")";
        }
    }
}
