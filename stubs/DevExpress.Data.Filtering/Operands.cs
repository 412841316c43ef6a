// Stands in for the operand and operator node classes of DevExpress.Data.Filtering
// (OperandProperty, OperandValue, OperandParameter, BinaryOperator, UnaryOperator, GroupOperator,
// FunctionOperator, AggregateOperand) plus a delegate-backed node for criteria built from lambdas.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// A member path of the current object: dotted names, "^." steps to the parent context (inside a
    /// collection filter), a "&lt;Type&gt;" upcast before a name, or "This" for the object itself.
    /// </summary>
    public class OperandProperty : CriteriaOperator
    {
        public const string ThisName = "This";

        public OperandProperty()
        {
        }

        public OperandProperty(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; set; }

        public override string ToString()
        {
            return PropertyName ?? string.Empty;
        }
    }

    /// <summary>A constant value.</summary>
    public class OperandValue : CriteriaOperator
    {
        public OperandValue()
        {
        }

        public OperandValue(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        public override string ToString()
        {
            return FormatValue(Value);
        }

        internal static string FormatValue(object value)
        {
            switch (value)
            {
                case null:
                    return "null";
                case string text:
                    return "'" + text.Replace("'", "''") + "'";
                case char character:
                    return "'" + (character == '\'' ? "''" : character.ToString()) + "'";
                case bool flag:
                    return flag ? "true" : "false";
                case Enum enumValue:
                    return Convert.ToInt64(enumValue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                case int or short or byte or sbyte or ushort:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
                case long or uint or ulong:
                    return Convert.ToString(value, CultureInfo.InvariantCulture) + "L";
                case decimal number:
                    return number.ToString(CultureInfo.InvariantCulture) + "m";
                case double number:
                    return number.ToString("R", CultureInfo.InvariantCulture) + "d";
                case float number:
                    return number.ToString("R", CultureInfo.InvariantCulture) + "f";
                case DateTime date:
                    return "#" + date.ToString(date.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture) + "#";
                case Guid guid:
                    return "'" + guid.ToString() + "'";
                default:
                    // An object bound through a '?' has no text form.
                    return "?";
            }
        }
    }

    /// <summary>A positional '?' of criteria text; holds the value bound to it (null when none was given).</summary>
    public class OperandParameter : OperandValue
    {
        public OperandParameter()
        {
        }

        public OperandParameter(string parameterName, object value) : base(value)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; set; }

        public override string ToString()
        {
            return "?";
        }
    }

    public enum BinaryOperatorType
    {
        Equal,
        NotEqual,
        Greater,
        Less,
        LessOrEqual,
        GreaterOrEqual,
        Plus,
        Minus,
        Multiply,
        Divide,
        Modulo
    }

    /// <summary>A comparison or an arithmetic operation of two operands.</summary>
    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator()
        {
        }

        public BinaryOperator(CriteriaOperator leftOperand, CriteriaOperator rightOperand, BinaryOperatorType type)
        {
            LeftOperand = leftOperand;
            RightOperand = rightOperand;
            OperatorType = type;
        }

        /// <summary>Compares the named property with a constant.</summary>
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type)
            : this(new OperandProperty(propertyName), new OperandValue(value), type)
        {
        }

        /// <summary>Tests the named property for equality with a constant.</summary>
        public BinaryOperator(string propertyName, object value)
            : this(propertyName, value, BinaryOperatorType.Equal)
        {
        }

        public CriteriaOperator LeftOperand { get; set; }

        public CriteriaOperator RightOperand { get; set; }

        public BinaryOperatorType OperatorType { get; set; }

        public static string GetSymbol(BinaryOperatorType type)
        {
            switch (type)
            {
                case BinaryOperatorType.Equal: return "=";
                case BinaryOperatorType.NotEqual: return "<>";
                case BinaryOperatorType.Greater: return ">";
                case BinaryOperatorType.Less: return "<";
                case BinaryOperatorType.LessOrEqual: return "<=";
                case BinaryOperatorType.GreaterOrEqual: return ">=";
                case BinaryOperatorType.Plus: return "+";
                case BinaryOperatorType.Minus: return "-";
                case BinaryOperatorType.Multiply: return "*";
                case BinaryOperatorType.Divide: return "/";
                case BinaryOperatorType.Modulo: return "%";
                default: throw new ArgumentOutOfRangeException(nameof(type));
            }
        }

        public override string ToString()
        {
            return Wrap(LeftOperand) + " " + GetSymbol(OperatorType) + " " + Wrap(RightOperand);
        }
    }

    public enum UnaryOperatorType
    {
        Not,
        IsNull,
        Minus,
        Plus
    }

    /// <summary>NOT, IS NULL, or a sign applied to one operand.</summary>
    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator()
        {
        }

        public UnaryOperator(UnaryOperatorType operatorType, CriteriaOperator operand)
        {
            OperatorType = operatorType;
            Operand = operand;
        }

        /// <summary>Applies the operator to the named property.</summary>
        public UnaryOperator(UnaryOperatorType operatorType, string propertyName)
            : this(operatorType, new OperandProperty(propertyName))
        {
        }

        public UnaryOperatorType OperatorType { get; set; }

        public CriteriaOperator Operand { get; set; }

        public override string ToString()
        {
            switch (OperatorType)
            {
                case UnaryOperatorType.Not:
                    return "Not (" + ToString(Operand) + ")";
                case UnaryOperatorType.IsNull:
                    return Wrap(Operand) + " Is Null";
                case UnaryOperatorType.Minus:
                    return "-" + Wrap(Operand);
                default:
                    return "+" + Wrap(Operand);
            }
        }
    }

    public enum GroupOperatorType
    {
        And,
        Or
    }

    /// <summary>Operands joined by AND or by OR.</summary>
    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator()
        {
            Operands = new List<CriteriaOperator>();
        }

        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands)
            : this(type, (IEnumerable<CriteriaOperator>)operands)
        {
        }

        public GroupOperator(GroupOperatorType type, IEnumerable<CriteriaOperator> operands)
        {
            OperatorType = type;
            Operands = new List<CriteriaOperator>(operands ?? Enumerable.Empty<CriteriaOperator>());
        }

        public GroupOperatorType OperatorType { get; set; }

        public List<CriteriaOperator> Operands { get; }

        /// <summary>Joins the operands that are not null; a single one is returned as it is, none gives null.</summary>
        public static CriteriaOperator Combine(GroupOperatorType type, params CriteriaOperator[] operands)
        {
            var present = (operands ?? new CriteriaOperator[0]).Where(o => !ReferenceEquals(o, null)).ToList();
            if (present.Count == 0)
            {
                return null;
            }

            return present.Count == 1 ? present[0] : new GroupOperator(type, present);
        }

        public override string ToString()
        {
            var separator = OperatorType == GroupOperatorType.And ? " And " : " Or ";
            return string.Join(separator, Operands.Select(Wrap));
        }
    }

    public enum FunctionOperatorType
    {
        /// <summary>A function registered by name (<see cref="ICustomFunctionOperator"/>).</summary>
        Custom,

        /// <summary>Iif(condition, value, [condition, value, ...] otherwise).</summary>
        Iif,

        /// <summary>IsNull(x) tests for null; IsNull(x, y) gives y when x is null.</summary>
        IsNull,

        /// <summary>IsInstanceOfType(object, 'Type.Name').</summary>
        IsInstanceOfType
    }

    /// <summary>A call of a built-in or a custom function.</summary>
    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator()
        {
            Operands = new List<CriteriaOperator>();
        }

        public FunctionOperator(FunctionOperatorType type, params CriteriaOperator[] operands)
        {
            OperatorType = type;
            Operands = new List<CriteriaOperator>(operands ?? new CriteriaOperator[0]);
        }

        /// <summary>A call of the custom function of that name.</summary>
        public FunctionOperator(string customFunctionName, params CriteriaOperator[] operands)
            : this(FunctionOperatorType.Custom, operands)
        {
            FunctionName = customFunctionName;
        }

        public FunctionOperatorType OperatorType { get; set; }

        /// <summary>Name of the custom function; for built-ins, the name of the type.</summary>
        public string FunctionName
        {
            get => functionName ?? (OperatorType == FunctionOperatorType.Custom ? null : OperatorType.ToString());
            set => functionName = value;
        }

        private string functionName;

        public List<CriteriaOperator> Operands { get; }

        public override string ToString()
        {
            return FunctionName + "(" + string.Join(", ", Operands.Select(ToString)) + ")";
        }
    }

    public enum Aggregate
    {
        Exists,
        Count,
        Max,
        Min,
        Avg,
        Sum,
        /// <summary>The only object of the (filtered) collection, or null when it is empty.</summary>
        Single
    }

    /// <summary>
    /// An aggregate over a collection member: Coll[condition].Sum(expression) and the like. Inside
    /// the condition and the expression, names refer to the collection's objects and "^." to the
    /// object that owns the collection.
    /// </summary>
    public class AggregateOperand : CriteriaOperator
    {
        public AggregateOperand()
        {
        }

        public AggregateOperand(OperandProperty collectionProperty, CriteriaOperator aggregatedExpression, Aggregate type, CriteriaOperator condition)
        {
            CollectionProperty = collectionProperty;
            AggregatedExpression = aggregatedExpression;
            AggregateType = type;
            Condition = condition;
        }

        public AggregateOperand(string collectionProperty, Aggregate type)
            : this(new OperandProperty(collectionProperty), null, type, null)
        {
        }

        public OperandProperty CollectionProperty { get; set; }

        /// <summary>Expression read from each object (Sum, Min, Max, Avg, Single); null for Exists and Count, and for Single() itself.</summary>
        public CriteriaOperator AggregatedExpression { get; set; }

        public Aggregate AggregateType { get; set; }

        /// <summary>The filter in brackets; null when the whole collection is meant.</summary>
        public CriteriaOperator Condition { get; set; }

        public override string ToString()
        {
            var text = new StringBuilder(ToString(CollectionProperty));
            if (!ReferenceEquals(Condition, null))
            {
                text.Append('[').Append(Condition).Append(']');
            }

            text.Append('.').Append(AggregateType);
            if (AggregateType != Aggregate.Exists && AggregateType != Aggregate.Count)
            {
                text.Append('(').Append(ToString(AggregatedExpression)).Append(')');
            }

            return text.ToString();
        }
    }

    /// <summary>
    /// A criteria node computed by a delegate from the current object, e.g. one made from a LINQ
    /// lambda. The evaluator calls <see cref="Evaluate"/> with the object being evaluated.
    /// </summary>
    public class DelegateCriteriaOperator : CriteriaOperator
    {
        public DelegateCriteriaOperator(Func<object, object> evaluate)
            : this(evaluate, null)
        {
        }

        /// <param name="evaluate">Computes the value for an object.</param>
        /// <param name="lambda">The lambda the delegate was made from, kept for readers that translate it; may be null.</param>
        public DelegateCriteriaOperator(Func<object, object> evaluate, LambdaExpression lambda)
        {
            Evaluate = evaluate ?? throw new ArgumentNullException(nameof(evaluate));
            Lambda = lambda;
        }

        public Func<object, object> Evaluate { get; }

        public LambdaExpression Lambda { get; }

        public override string ToString()
        {
            // No criteria text exists for a delegate; this form does not parse back.
            return "{" + (Lambda != null ? Lambda.ToString() : "delegate") + "}";
        }
    }
}
