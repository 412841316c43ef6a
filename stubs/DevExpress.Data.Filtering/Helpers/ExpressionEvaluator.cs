// Stands in for DevExpress.Data.Filtering.Helpers.ExpressionEvaluator: evaluates a criteria tree
// against objects in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DevExpress.Data.Filtering.Helpers
{
    /// <summary>
    /// Evaluates a criteria against an object. Member paths are read through the
    /// <see cref="EvaluatorContextDescriptor"/>; a null anywhere on a path makes the path null.
    /// Inside a collection filter or aggregate, names refer to the collection's object and each
    /// "^." steps out to the object one level up.
    /// </summary>
    public class ExpressionEvaluator
    {
        private readonly EvaluatorContextDescriptor descriptor;
        private readonly CriteriaOperator criteria;
        private readonly bool caseSensitive;
        private readonly Dictionary<string, ICustomFunctionOperator> customFunctions =
            new Dictionary<string, ICustomFunctionOperator>(StringComparer.OrdinalIgnoreCase);

        public ExpressionEvaluator(EvaluatorContextDescriptor descriptor, CriteriaOperator criteria, bool caseSensitive, ICollection<ICustomFunctionOperator> customFunctions)
        {
            this.descriptor = descriptor ?? EvaluatorContextDescriptor.Default;
            this.criteria = criteria;
            this.caseSensitive = caseSensitive;
            if (customFunctions != null)
            {
                foreach (var function in customFunctions)
                {
                    this.customFunctions[function.Name] = function;
                }
            }
        }

        public ExpressionEvaluator(EvaluatorContextDescriptor descriptor, CriteriaOperator criteria, bool caseSensitive)
            : this(descriptor, criteria, caseSensitive, null)
        {
        }

        public ExpressionEvaluator(EvaluatorContextDescriptor descriptor, CriteriaOperator criteria)
            : this(descriptor, criteria, true, null)
        {
        }

        /// <summary>Evaluates over public properties read by reflection.</summary>
        public ExpressionEvaluator(CriteriaOperator criteria)
            : this(EvaluatorContextDescriptor.Default, criteria, true, null)
        {
        }

        /// <summary>The value of the criteria for <paramref name="theObject"/>; null for an empty criteria.</summary>
        public object Evaluate(object theObject)
        {
            if (ReferenceEquals(criteria, null))
            {
                return null;
            }

            var contexts = new List<object> { theObject };
            return Eval(criteria, contexts);
        }

        /// <summary>Whether <paramref name="theObject"/> meets the criteria; an empty criteria admits every object, a null result none.</summary>
        public bool Fit(object theObject)
        {
            return ReferenceEquals(criteria, null) || IsTrue(Evaluate(theObject));
        }

        /// <summary>The objects of <paramref name="objects"/> that meet the criteria, in their order.</summary>
        public List<object> Filter(IEnumerable objects)
        {
            return objects.Cast<object>().Where(Fit).ToList();
        }

        private object Eval(CriteriaOperator node, List<object> contexts)
        {
            switch (node)
            {
                case null:
                    return null;
                case OperandValue value:
                    return value.Value;
                case OperandProperty property:
                    return ReadPath(property.PropertyName, contexts);
                case BinaryOperator binary:
                    return EvalBinary(binary, contexts);
                case UnaryOperator unary:
                    return EvalUnary(unary, contexts);
                case GroupOperator group:
                    return EvalGroup(group, contexts);
                case FunctionOperator function:
                    return EvalFunction(function, contexts);
                case AggregateOperand aggregate:
                    return EvalAggregate(aggregate, contexts);
                case DelegateCriteriaOperator lambda:
                    return lambda.Evaluate(contexts[contexts.Count - 1]);
                default:
                    throw new NotSupportedException("Criteria node '" + node.GetType().Name + "' cannot be evaluated.");
            }
        }

        private object ReadPath(string path, List<object> contexts)
        {
            var level = contexts.Count - 1;
            var position = 0;
            while (string.CompareOrdinal(path, position, "^.", 0, 2) == 0)
            {
                level--;
                position += 2;
                if (level < 0)
                {
                    throw new InvalidPropertyPathException("'" + path + "' steps above the outermost object.");
                }
            }

            var current = contexts[level];
            var segments = SplitPath(path.Substring(position));
            for (var i = 0; i < segments.Count; i++)
            {
                if (current == null)
                {
                    return null;
                }

                current = ReadSegment(current, segments[i], i == 0);
            }

            return current;
        }

        private object ReadSegment(object source, string segment, bool first)
        {
            var name = segment;
            if (name.StartsWith("<", StringComparison.Ordinal))
            {
                var close = name.IndexOf('>');
                var typeName = name.Substring(1, close - 1);
                name = name.Substring(close + 1);
                if (!descriptor.IsInstanceOfType(source, typeName))
                {
                    return null;
                }
            }

            if (first && name == OperandProperty.ThisName)
            {
                return source;
            }

            return descriptor.GetPropertyValue(source, name);
        }

        /// <summary>Splits at dots that are outside a "&lt;Type.Name&gt;" upcast.</summary>
        private static List<string> SplitPath(string path)
        {
            var segments = new List<string>();
            var start = 0;
            var inType = false;
            for (var i = 0; i < path.Length; i++)
            {
                if (path[i] == '<')
                {
                    inType = true;
                }
                else if (path[i] == '>')
                {
                    inType = false;
                }
                else if (path[i] == '.' && !inType)
                {
                    segments.Add(path.Substring(start, i - start));
                    start = i + 1;
                }
            }

            segments.Add(path.Substring(start));
            return segments;
        }

        private IEnumerable ReadCollection(string path, List<object> contexts)
        {
            var cut = LastDotOutsideType(path);
            var ownerPath = cut < 0 ? null : path.Substring(0, cut);
            var member = cut < 0 ? path : path.Substring(cut + 1);
            object owner;
            if (ownerPath == null)
            {
                owner = contexts[contexts.Count - 1];
            }
            else if ((ownerPath + ".").Replace("^.", string.Empty).Length == 0)
            {
                // "^.Coll": the owner is a parent context.
                owner = ReadPath(ownerPath + "." + OperandProperty.ThisName, contexts);
            }
            else
            {
                owner = ReadPath(ownerPath, contexts);
            }

            if (member.StartsWith("<", StringComparison.Ordinal))
            {
                var close = member.IndexOf('>');
                if (owner != null && !descriptor.IsInstanceOfType(owner, member.Substring(1, close - 1)))
                {
                    owner = null;
                }

                member = member.Substring(close + 1);
            }

            return owner == null ? new object[0] : descriptor.GetCollectionObjects(owner, member);
        }

        private static int LastDotOutsideType(string path)
        {
            var inType = false;
            var last = -1;
            for (var i = 0; i < path.Length; i++)
            {
                if (path[i] == '<')
                {
                    inType = true;
                }
                else if (path[i] == '>')
                {
                    inType = false;
                }
                else if (path[i] == '.' && !inType)
                {
                    last = i;
                }
            }

            return last;
        }

        private object EvalAggregate(AggregateOperand aggregate, List<object> contexts)
        {
            if (ReferenceEquals(aggregate.CollectionProperty, null))
            {
                throw new NotSupportedException("An aggregate needs a collection member.");
            }

            var matches = new List<object>();
            foreach (var item in ReadCollection(aggregate.CollectionProperty.PropertyName, contexts))
            {
                if (ReferenceEquals(aggregate.Condition, null) || IsTrue(EvalIn(aggregate.Condition, item, contexts)))
                {
                    matches.Add(item);
                }
            }

            switch (aggregate.AggregateType)
            {
                case Aggregate.Exists:
                    return matches.Count > 0;
                case Aggregate.Count:
                    return matches.Count;
                case Aggregate.Single:
                    if (matches.Count == 0)
                    {
                        return null;
                    }

                    if (matches.Count > 1)
                    {
                        throw new InvalidOperationException("'" + aggregate + "' matches " + matches.Count + " objects where one was expected.");
                    }

                    return ReferenceEquals(aggregate.AggregatedExpression, null) ? matches[0] : EvalIn(aggregate.AggregatedExpression, matches[0], contexts);
            }

            var values = matches.Select(item => EvalIn(aggregate.AggregatedExpression, item, contexts)).Where(v => v != null).ToList();
            switch (aggregate.AggregateType)
            {
                case Aggregate.Sum:
                    // The sum of nothing is zero.
                    return values.Aggregate((object)0, (sum, v) => Arithmetic(BinaryOperatorType.Plus, sum, v));
                case Aggregate.Avg:
                    if (values.Count == 0)
                    {
                        return null;
                    }

                    var total = values.Aggregate((object)0, (sum, v) => Arithmetic(BinaryOperatorType.Plus, sum, v));
                    return total is double || total is float ? (object)(Convert.ToDouble(total, CultureInfo.InvariantCulture) / values.Count) : Convert.ToDecimal(total, CultureInfo.InvariantCulture) / values.Count;
                case Aggregate.Min:
                    return values.Count == 0 ? null : values.Aggregate((best, v) => Compare(v, best) < 0 ? v : best);
                default:
                    return values.Count == 0 ? null : values.Aggregate((best, v) => Compare(v, best) > 0 ? v : best);
            }
        }

        private object EvalIn(CriteriaOperator node, object item, List<object> contexts)
        {
            contexts.Add(item);
            try
            {
                return Eval(node, contexts);
            }
            finally
            {
                contexts.RemoveAt(contexts.Count - 1);
            }
        }

        private object EvalFunction(FunctionOperator function, List<object> contexts)
        {
            var operands = function.Operands;
            switch (function.OperatorType)
            {
                case FunctionOperatorType.Iif:
                    var i = 0;
                    for (; i + 1 < operands.Count; i += 2)
                    {
                        if (IsTrue(Eval(operands[i], contexts)))
                        {
                            return Eval(operands[i + 1], contexts);
                        }
                    }

                    return i < operands.Count ? Eval(operands[i], contexts) : null;
                case FunctionOperatorType.IsNull:
                    var value = Eval(operands[0], contexts);
                    return operands.Count == 1 ? (object)IsNullValue(value) : IsNullValue(value) ? Eval(operands[1], contexts) : value;
                case FunctionOperatorType.IsInstanceOfType:
                    var instance = Eval(operands[0], contexts);
                    return descriptor.IsInstanceOfType(instance, Convert.ToString(Eval(operands[1], contexts), CultureInfo.InvariantCulture));
                default:
                    var custom = FindCustomFunction(function.FunctionName);
                    var arguments = operands.Select(o => Eval(o, contexts)).ToArray();
                    return custom.Evaluate(arguments);
            }
        }

        private ICustomFunctionOperator FindCustomFunction(string name)
        {
            if (name != null && customFunctions.TryGetValue(name, out var function))
            {
                return function;
            }

            return CriteriaOperator.GetCustomFunction(name)
                ?? throw new InvalidOperationException("No custom function '" + name + "' is registered.");
        }

        private object EvalGroup(GroupOperator group, List<object> contexts)
        {
            var isAnd = group.OperatorType == GroupOperatorType.And;
            foreach (var operand in group.Operands)
            {
                var result = IsTrue(Eval(operand, contexts));
                if (result != isAnd)
                {
                    return result;
                }
            }

            return isAnd;
        }

        private object EvalUnary(UnaryOperator unary, List<object> contexts)
        {
            var value = Eval(unary.Operand, contexts);
            switch (unary.OperatorType)
            {
                case UnaryOperatorType.IsNull:
                    return IsNullValue(value);
                case UnaryOperatorType.Not:
                    return value == null ? null : (object)!IsTrue(value);
                case UnaryOperatorType.Minus:
                    return value == null ? null : Arithmetic(BinaryOperatorType.Minus, 0, value);
                default:
                    return value;
            }
        }

        private object EvalBinary(BinaryOperator binary, List<object> contexts)
        {
            var left = Eval(binary.LeftOperand, contexts);
            var right = Eval(binary.RightOperand, contexts);
            switch (binary.OperatorType)
            {
                case BinaryOperatorType.Equal:
                    return AreEqual(left, right);
                case BinaryOperatorType.NotEqual:
                    return !AreEqual(left, right);
                case BinaryOperatorType.Less:
                    return left != null && right != null && Compare(left, right) < 0;
                case BinaryOperatorType.LessOrEqual:
                    return left != null && right != null && Compare(left, right) <= 0;
                case BinaryOperatorType.Greater:
                    return left != null && right != null && Compare(left, right) > 0;
                case BinaryOperatorType.GreaterOrEqual:
                    return left != null && right != null && Compare(left, right) >= 0;
                default:
                    return left == null || right == null ? null : Arithmetic(binary.OperatorType, left, right);
            }
        }

        private static bool IsNullValue(object value)
        {
            return value == null || value is DBNull;
        }

        private static bool IsTrue(object value)
        {
            return value is bool flag && flag;
        }

        private bool AreEqual(object left, object right)
        {
            if (IsNullValue(left) || IsNullValue(right))
            {
                return IsNullValue(left) && IsNullValue(right);
            }

            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (IsNumeric(left) && IsNumeric(right))
            {
                return CompareNumbers(left, right) == 0;
            }

            if (left is string leftText && right is string rightText)
            {
                return string.Equals(leftText, rightText, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            }

            if (left is Enum && right is string name)
            {
                return string.Equals(left.ToString(), name, StringComparison.OrdinalIgnoreCase);
            }

            if (right is Enum && left is string leftName)
            {
                return string.Equals(right.ToString(), leftName, StringComparison.OrdinalIgnoreCase);
            }

            return left.Equals(right);
        }

        private int Compare(object left, object right)
        {
            if (IsNumeric(left) && IsNumeric(right))
            {
                return CompareNumbers(left, right);
            }

            if (left is string leftText && right is string rightText)
            {
                return string.Compare(leftText, rightText, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            }

            if (left is IComparable comparable)
            {
                if (left.GetType() != right.GetType() && right is IConvertible)
                {
                    right = Convert.ChangeType(right, left.GetType(), CultureInfo.InvariantCulture);
                }

                return comparable.CompareTo(right);
            }

            throw new InvalidOperationException("Values of type '" + left.GetType().Name + "' and '" + right.GetType().Name + "' cannot be ordered.");
        }

        private static bool IsNumeric(object value)
        {
            switch (value)
            {
                case sbyte _:
                case byte _:
                case short _:
                case ushort _:
                case int _:
                case uint _:
                case long _:
                case ulong _:
                case float _:
                case double _:
                case decimal _:
                case Enum _:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>Rank of the common type: 1 int, 2 long, 3 decimal, 4 double.</summary>
        private static int Rank(object value)
        {
            switch (value)
            {
                case Enum _:
                    return 2;
                case uint _:
                case long _:
                    return 2;
                case ulong _:
                case decimal _:
                    return 3;
                case float _:
                case double _:
                    return 4;
                default:
                    return 1;
            }
        }

        private static object Normalize(object value)
        {
            return value is Enum ? Convert.ToInt64(value, CultureInfo.InvariantCulture) : value;
        }

        private static int CompareNumbers(object left, object right)
        {
            left = Normalize(left);
            right = Normalize(right);
            switch (Math.Max(Rank(left), Rank(right)))
            {
                case 4:
                    return Convert.ToDouble(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(right, CultureInfo.InvariantCulture));
                case 3:
                    return Convert.ToDecimal(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(right, CultureInfo.InvariantCulture));
                default:
                    return Convert.ToInt64(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToInt64(right, CultureInfo.InvariantCulture));
            }
        }

        private static object Arithmetic(BinaryOperatorType type, object left, object right)
        {
            if (type == BinaryOperatorType.Plus && (left is string || right is string))
            {
                return Convert.ToString(left, CultureInfo.InvariantCulture) + Convert.ToString(right, CultureInfo.InvariantCulture);
            }

            if (left is DateTime date)
            {
                if (right is DateTime other && type == BinaryOperatorType.Minus)
                {
                    return date - other;
                }

                if (right is TimeSpan span)
                {
                    return type == BinaryOperatorType.Plus ? date + span : type == BinaryOperatorType.Minus ? date - span : throw Unsupported(type, left, right);
                }
            }

            if (left is TimeSpan leftSpan && right is TimeSpan rightSpan)
            {
                return type == BinaryOperatorType.Plus ? leftSpan + rightSpan : type == BinaryOperatorType.Minus ? leftSpan - rightSpan : throw Unsupported(type, left, right);
            }

            if (!IsNumeric(left) || !IsNumeric(right))
            {
                throw Unsupported(type, left, right);
            }

            left = Normalize(left);
            right = Normalize(right);
            var culture = CultureInfo.InvariantCulture;
            switch (Math.Max(Rank(left), Rank(right)))
            {
                case 4:
                    var a = Convert.ToDouble(left, culture);
                    var b = Convert.ToDouble(right, culture);
                    return type switch
                    {
                        BinaryOperatorType.Plus => a + b,
                        BinaryOperatorType.Minus => a - b,
                        BinaryOperatorType.Multiply => a * b,
                        BinaryOperatorType.Divide => a / b,
                        _ => a % b
                    };
                case 3:
                    var c = Convert.ToDecimal(left, culture);
                    var d = Convert.ToDecimal(right, culture);
                    return type switch
                    {
                        BinaryOperatorType.Plus => c + d,
                        BinaryOperatorType.Minus => c - d,
                        BinaryOperatorType.Multiply => c * d,
                        BinaryOperatorType.Divide => c / d,
                        _ => c % d
                    };
                default:
                    var e = Convert.ToInt64(left, culture);
                    var f = Convert.ToInt64(right, culture);
                    long result = type switch
                    {
                        BinaryOperatorType.Plus => e + f,
                        BinaryOperatorType.Minus => e - f,
                        BinaryOperatorType.Multiply => e * f,
                        BinaryOperatorType.Divide => e / f,
                        _ => e % f
                    };
                    // Two small integers give a small integer while it fits.
                    return Rank(left) == 1 && Rank(right) == 1 && result >= int.MinValue && result <= int.MaxValue ? (object)(int)result : result;
            }
        }

        private static Exception Unsupported(BinaryOperatorType type, object left, object right)
        {
            return new InvalidOperationException("Operator '" + BinaryOperator.GetSymbol(type) + "' does not apply to '" + left.GetType().Name + "' and '" + right.GetType().Name + "'.");
        }
    }
}
