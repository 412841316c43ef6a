using System;

/// <summary>
/// Operators for formula values: both sides become primitives first, then decimal wins over double,
/// and in Add text wins over both.
/// </summary>
internal sealed class DynamicArithmetic
{
	public static FormulaValue Add(FormulaValue lhs, FormulaValue rhs)
	{
		FormulaValue a = FormulaTypeConversion.ToPrimitive(lhs, ConvertOption.Default);
		FormulaValue b = FormulaTypeConversion.ToPrimitive(rhs, ConvertOption.Default);
		// If either side is text the result is concatenation, so 1 + "2" gives "12" and not 3.
		if (a.IsString() || b.IsString())
		{
			return (FormulaValue)(FormulaTypeConversion.ToText(a) + FormulaTypeConversion.ToText(b));
		}
		// One decimal operand pulls the whole operation into decimal, so 0.1m + 0.2 is computed in
		// decimal.
		if (a.IsDecimal() || b.IsDecimal())
		{
			return (FormulaValue)(FormulaTypeConversion.ToDecimal(a) + FormulaTypeConversion.ToDecimal(b));
		}
		return (FormulaValue)(FormulaTypeConversion.ToDouble(a) + FormulaTypeConversion.ToDouble(b));
	}

	public static FormulaValue Subtract(FormulaValue lhs, FormulaValue rhs)
	{
		FormulaValue a = FormulaTypeConversion.ToPrimitive(lhs, ConvertOption.Default);
		FormulaValue b = FormulaTypeConversion.ToPrimitive(rhs, ConvertOption.Default);
		if (a.IsDecimal() || b.IsDecimal())
		{
			return (FormulaValue)(FormulaTypeConversion.ToDecimal(a) - FormulaTypeConversion.ToDecimal(b));
		}
		return (FormulaValue)(FormulaTypeConversion.ToDouble(a) - FormulaTypeConversion.ToDouble(b));
	}

	public static FormulaValue Multiply(FormulaValue lhs, FormulaValue rhs)
	{
		// This shared instance propagates through multiplication, division and modulo before any
		// conversion takes place.
		if (ReferenceEquals(lhs, StoreDefaults.DefaultSortOrder) || ReferenceEquals(rhs, StoreDefaults.DefaultSortOrder))
		{
			return StoreDefaults.DefaultSortOrder;
		}
		FormulaValue a = FormulaTypeConversion.ToPrimitive(lhs, ConvertOption.Default);
		FormulaValue b = FormulaTypeConversion.ToPrimitive(rhs, ConvertOption.Default);
		if (a.IsDecimal() || b.IsDecimal())
		{
			return (FormulaValue)(FormulaTypeConversion.ToDecimal(a) * FormulaTypeConversion.ToDecimal(b));
		}
		return (FormulaValue)(FormulaTypeConversion.ToDouble(a) * FormulaTypeConversion.ToDouble(b));
	}

	public static FormulaValue Divide(FormulaValue lhs, FormulaValue rhs)
	{
		if (ReferenceEquals(lhs, StoreDefaults.DefaultSortOrder) || ReferenceEquals(rhs, StoreDefaults.DefaultSortOrder))
		{
			return StoreDefaults.DefaultSortOrder;
		}
		FormulaValue a = FormulaTypeConversion.ToPrimitive(lhs, ConvertOption.Default);
		FormulaValue b = FormulaTypeConversion.ToPrimitive(rhs, ConvertOption.Default);
		if (a.IsDecimal() || b.IsDecimal())
		{
			// Decimal division by zero throws DivideByZeroException; the zero checks below cover
			// only the double path.
			return (FormulaValue)(FormulaTypeConversion.ToDecimal(a) / FormulaTypeConversion.ToDecimal(b));
		}
		double num = FormulaTypeConversion.ToDouble(a);
		double num2 = FormulaTypeConversion.ToDouble(b);
		// The cases below give each NaN, infinity and signed-zero combination an explicit result,
		// and their order matters.
		if (double.IsNaN(num2) || double.IsNaN(num))
		{
			return (FormulaValue)double.NaN;
		}
		if (double.IsInfinity(num) && double.IsInfinity(num2))
		{
			return (FormulaValue)double.NaN;
		}
		// Infinity over a zero keeps its magnitude, and a negative zero divisor flips the sign, so
		// +Inf / -0.0 gives -Inf.
		if (double.IsInfinity(num) && num2.Equals(0.0))
		{
			if (DoubleOps.IsNegative(num2))
			{
				return (FormulaValue)(-num);
			}
			return (FormulaValue)num;
		}
		// 0 / 0 is NaN; this test must precede the plain zero-divisor branch or it would yield an
		// infinity.
		if (num.Equals(0.0) && num2.Equals(0.0))
		{
			return (FormulaValue)double.NaN;
		}
		// Nonzero over zero gives an infinity signed by both operands, so 5 / -0.0 gives -Inf and
		// -5 / 0.0 gives -Inf.
		if (num2.Equals(0.0))
		{
			if (DoubleOps.IsNegative(num2))
			{
				if (num > 0.0)
				{
					return (FormulaValue)double.NegativeInfinity;
				}
				return (FormulaValue)double.PositiveInfinity;
			}
			else
			{
				if (num > 0.0)
				{
					return (FormulaValue)double.PositiveInfinity;
				}
				return (FormulaValue)double.NegativeInfinity;
			}
		}
		return (FormulaValue)(num / num2);
	}

	public static FormulaValue Modulo(FormulaValue lhs, FormulaValue rhs)
	{
		if (ReferenceEquals(lhs, StoreDefaults.DefaultSortOrder) || ReferenceEquals(rhs, StoreDefaults.DefaultSortOrder))
		{
			return StoreDefaults.DefaultSortOrder;
		}
		FormulaValue a = FormulaTypeConversion.ToPrimitive(lhs, ConvertOption.Default);
		FormulaValue b = FormulaTypeConversion.ToPrimitive(rhs, ConvertOption.Default);
		if (a.IsDecimal() || b.IsDecimal())
		{
			// Decimal modulo by zero throws; the double path returns NaN instead.
			return (FormulaValue)(FormulaTypeConversion.ToDecimal(a) % FormulaTypeConversion.ToDecimal(b));
		}
		return (FormulaValue)(FormulaTypeConversion.ToDouble(a) % FormulaTypeConversion.ToDouble(b));
	}

	/// <summary>
	/// Equality with type coercion: same kinds compare directly, otherwise one side is converted
	/// and the comparison recurses.
	/// </summary>
	public static bool LooseEquals(FormulaValue lhs, FormulaValue rhs)
	{
		ExpressionDefinition a = lhs.GetKind();
		ExpressionDefinition b = rhs.GetKind();
		if (a == b)
		{
			return ValuesEqual(lhs, rhs);
		}
		// These two shared instances are treated as equal to each other in either order.
		if (ReferenceEquals(lhs, DefaultSettings.DefaultMode) && ReferenceEquals(rhs, StoreDefaults.DefaultSortOrder))
		{
			return true;
		}
		if (ReferenceEquals(lhs, StoreDefaults.DefaultSortOrder) && ReferenceEquals(rhs, DefaultSettings.DefaultMode))
		{
			return true;
		}
		// A mix of double and decimal is compared as decimal, so 0.5 and 0.5m are equal.
		if ((a == ExpressionDefinition.Double && b == ExpressionDefinition.Decimal) || (a == ExpressionDefinition.Decimal && b == ExpressionDefinition.Double))
		{
			return LooseEquals((FormulaValue)FormulaTypeConversion.ToDecimal(lhs), (FormulaValue)FormulaTypeConversion.ToDecimal(rhs));
		}
		if (a == ExpressionDefinition.Double && b == ExpressionDefinition.String)
		{
			return LooseEquals(lhs, (FormulaValue)FormulaTypeConversion.ToDouble(rhs));
		}
		if (a == ExpressionDefinition.Decimal && b == ExpressionDefinition.String)
		{
			return LooseEquals(lhs, (FormulaValue)FormulaTypeConversion.ToDecimal(rhs));
		}
		if (a == ExpressionDefinition.String && b == ExpressionDefinition.Double)
		{
			return LooseEquals((FormulaValue)FormulaTypeConversion.ToDouble(lhs), rhs);
		}
		if (a == ExpressionDefinition.String && b == ExpressionDefinition.Decimal)
		{
			return LooseEquals((FormulaValue)FormulaTypeConversion.ToDecimal(lhs), rhs);
		}
		// A boolean is turned into a number and compared again, so true equals 1 and "1".
		if (a == ExpressionDefinition.Boolean)
		{
			return LooseEquals((FormulaValue)FormulaTypeConversion.ToDouble(lhs), rhs);
		}
		if (b == ExpressionDefinition.Boolean)
		{
			return LooseEquals(lhs, (FormulaValue)FormulaTypeConversion.ToDouble(rhs));
		}
		if (b == ExpressionDefinition.Reference)
		{
			if (a == ExpressionDefinition.String || a == ExpressionDefinition.Double || a == ExpressionDefinition.Decimal)
			{
				return LooseEquals(lhs, FormulaTypeConversion.ToPrimitive(rhs, ConvertOption.Default));
			}
		}
		if (a == ExpressionDefinition.Reference)
		{
			if (b == ExpressionDefinition.String || b == ExpressionDefinition.Double || b == ExpressionDefinition.Decimal)
			{
				return LooseEquals(FormulaTypeConversion.ToPrimitive(lhs, ConvertOption.Default), rhs);
			}
		}
		// Any other kind pairing is never equal.
		return false;
	}

	public static bool ValuesEqual(FormulaValue lhs, FormulaValue rhs)
	{
		ExpressionDefinition a = lhs.GetKind();
		ExpressionDefinition b = rhs.GetKind();
		if (a != b)
		{
			return false;
		}
		// The valueless kinds are equal to themselves.
		if (a == ExpressionDefinition.Null || a == ExpressionDefinition.Empty || a == ExpressionDefinition.Undefined)
		{
			return true;
		}
		if (a == ExpressionDefinition.Decimal)
		{
			decimal num3 = lhs.AsDecimal();
			decimal num4 = rhs.AsDecimal();
			if (num3.Equals(num4))
			{
				return true;
			}
			return false;
		}
		if (a == ExpressionDefinition.Double)
		{
			double num = lhs.AsDouble();
			double num2 = rhs.AsDouble();
			// NaN never equals anything, itself included.
			if (double.IsNaN(num) || double.IsNaN(num2))
			{
				return false;
			}
			if (num.Equals(num2))
			{
				return true;
			}
			return false;
		}
		if (a == ExpressionDefinition.String)
		{
			return lhs.AsString() == rhs.AsString();
		}
		if (a == ExpressionDefinition.Boolean)
		{
			return lhs.AsBoolean() == rhs.AsBoolean();
		}
		// Objects that expose a target compare by target instead of by reference.
		if (lhs.Is<IEventTarget>())
		{
			IEventTarget variable = lhs.As<IEventTarget>();
			IEventTarget variable2 = rhs.As<IEventTarget>();
			return Equals(variable.Target, variable2.Target);
		}
		return lhs == rhs;
	}

	/// <summary>
	/// Equality with no coercion between kinds, although each side is still read through the
	/// converter.
	/// </summary>
	public static bool StrictEquals(FormulaValue lhs, FormulaValue rhs)
	{
		ExpressionDefinition a = FormulaTypeConversion.GetEffectiveKind(lhs);
		ExpressionDefinition b = FormulaTypeConversion.GetEffectiveKind(rhs);
		if (a != b)
		{
			return false;
		}
		if (a == ExpressionDefinition.Undefined)
		{
			return true;
		}
		if (a == ExpressionDefinition.Double)
		{
			double num = lhs.AsDouble();
			double num2 = FormulaTypeConversion.ToDouble(rhs);
			// Unlike ValuesEqual, NaN equals NaN here.
			if (double.IsNaN(num))
			{
				if (double.IsNaN(num2))
				{
					return true;
				}
			}
			// Zeros count as equal only when their signs match, so 0.0 and -0.0 differ.
			return num.Equals(num2) && (!num.Equals(0.0) || DoubleOps.IsNegative(num) == DoubleOps.IsNegative(num2));
		}
		if (a == ExpressionDefinition.Decimal)
		{
			decimal num3 = lhs.AsDecimal();
			decimal num4 = FormulaTypeConversion.ToDecimal(rhs);
			if (num3.Equals(num4))
			{
				return true;
			}
			return false;
		}
		if (a == ExpressionDefinition.String)
		{
			return lhs.AsString() == FormulaTypeConversion.ToText(rhs);
		}
		if (a == ExpressionDefinition.Boolean)
		{
			return FormulaTypeConversion.ToPrimitive(lhs, ConvertOption.Default) == FormulaTypeConversion.ToPrimitive(rhs, ConvertOption.Default);
		}
		return lhs == rhs;
	}

	/// <summary>
	/// leftFirst decides which operand is converted first, which matters when conversion has side
	/// effects.
	/// </summary>
	public static FormulaValue CompareLessThan(FormulaValue lhs, FormulaValue rhs, bool leftFirst)
	{
		FormulaValue left, right;
		if (leftFirst)
		{
			left = FormulaTypeConversion.ToPrimitive(lhs, ConvertOption.PreferNumber);
			right = FormulaTypeConversion.ToPrimitive(rhs, ConvertOption.PreferNumber);
		}
		else
		{
			right = FormulaTypeConversion.ToPrimitive(rhs, ConvertOption.PreferNumber);
			left = FormulaTypeConversion.ToPrimitive(lhs, ConvertOption.PreferNumber);
		}
		ExpressionDefinition a = left.GetKind();
		ExpressionDefinition b = right.GetKind();
		// Two strings compare ordinally; any other pair compares numerically.
		if (a != ExpressionDefinition.String || b != ExpressionDefinition.String)
		{
			if (left.IsDecimal() || right.IsDecimal())
			{
				decimal num3 = FormulaTypeConversion.ToDecimal(left);
				decimal num4 = FormulaTypeConversion.ToDecimal(right);
				return (FormulaValue)(!num3.Equals(num4) && num3 < num4);
			}
			double num = FormulaTypeConversion.ToDouble(left);
			double num2 = FormulaTypeConversion.ToDouble(right);
			// A NaN returns the shared instance in place of true or false, so callers can tell an
			// unordered comparison apart.
			if (double.IsNaN(num) || double.IsNaN(num2))
			{
				return StoreDefaults.DefaultSortOrder;
			}
			if (num.Equals(num2))
			{
				return (FormulaValue)false;
			}
			if (double.IsPositiveInfinity(num))
			{
				return (FormulaValue)false;
			}
			if (double.IsPositiveInfinity(num2))
			{
				return (FormulaValue)true;
			}
			if (double.IsNegativeInfinity(num2))
			{
				return (FormulaValue)false;
			}
			if (double.IsNegativeInfinity(num))
			{
				return (FormulaValue)true;
			}
			return (FormulaValue)(num < num2);
		}
		// The original operands are used as text here, not the converted ones.
		return (FormulaValue)(string.CompareOrdinal(FormulaTypeConversion.ToText(lhs), FormulaTypeConversion.ToText(rhs)) < 0);
	}
}
