using System;
using System.Collections.Generic;
using System.Reflection;

internal static class TypeUtilities
{
	private static class TypeCodeTable
	{
		public static readonly Dictionary<Type, int> Codes = new Dictionary<Type, int>{
		{
			typeof(object),
			8
		},
		{
			typeof(byte),
			10
		},
		{
			typeof(sbyte),
			3
		},
		{
			typeof(short),
			25
		},
		{
			typeof(int),
			1
		},
		{
			typeof(long),
			26
		},
		{
			typeof(ushort),
			17
		},
		{
			typeof(uint),
			23
		},
		{
			typeof(ulong),
			9
		},
		{
			typeof(IntPtr),
			15
		},
		{
			typeof(UIntPtr),
			7
		},
		{
			typeof(float),
			19
		},
		{
			typeof(double),
			20
		},
		{
			typeof(bool),
			0
		},
		{
			typeof(char),
			12
		},
		{
			typeof(string),
			2
		}
	};
	}

	public static readonly Type ObjectTypeRef = typeof(object);

	public static readonly Type ValueTypeRef = typeof(ValueType);

	public static readonly Type EnumTypeRef = typeof(Enum);

	public static readonly Type NullableTypeDefinition = typeof(Nullable<>);

	public static readonly Assembly DeclaringAssembly = typeof(TypeUtilities).Assembly;

	public static bool IsNullableType(Type type)
	{
		// The open definition Nullable<> itself returns false; only constructed types such as int?
		// match.
		if (type.IsGenericType && !type.IsGenericTypeDefinition)
		{
			return type.GetGenericTypeDefinition() == NullableTypeDefinition;
		}
		return false;
	}

	/// <summary>
	/// Unwraps every level, so int[][] and int*&amp; both give int.
	/// </summary>
	public static Type GetRootElementType(Type type)
	{
		while (type.HasElementType)
		{
			type = type.GetElementType();
		}
		return type;
	}

	/// <summary>
	/// Removes only one level and leaves arrays alone: int&amp; gives int, but int[] is returned
	/// unchanged.
	/// </summary>
	public static Type StripElementType(Type type)
	{
		if (type.HasElementType && !type.IsArray)
		{
			type = type.GetElementType();
		}
		return type;
	}

	/// <summary>
	/// Walks from the outermost modifier inward. The innermost modifier ends up on top of the
	/// stack, so ApplyTypeModifiers pops it first and rebuilds the type in the right order. For
	/// example, int*[] pushes the array and then the pointer, and applying that stack to int gives
	/// int* and then int*[].
	/// </summary>
	public static Stack<TextSpan> ParseTypeModifiers(Type type)
	{
		Stack<TextSpan> stack = new Stack<TextSpan>();
		Type current = type;
		while (true)
		{
			if (current.IsArray)
			{
				// Start is used as a kind tag, not an offset: 2 means array (Length holds the
				// rank), 1 means by-ref and 0 means pointer. ApplyTypeModifiers reads the same
				// codes.
				stack.Push(new TextSpan
				{
					Start = 2,
					Length = current.GetArrayRank()
				});
			}
			else if (current.IsByRef)
			{
				stack.Push(new TextSpan
				{
					Start = 1
				});
			}
			else
			{
				if (!current.IsPointer)
				{
					break;
				}
				stack.Push(new TextSpan
				{
					Start = 0
				});
			}
			current = current.GetElementType();
		}
		return stack;
	}

	/// <summary>
	/// Trims modifier suffixes off the end of the name, outermost first. The result has the same
	/// stack shape as ParseTypeModifiers, so either output can be passed to ApplyTypeModifiers.
	/// Whatever is left of the name is not returned.
	/// </summary>
	public static Stack<TextSpan> ParseTypeModifiersFromName(string name)
	{
		Stack<TextSpan> stack = new Stack<TextSpan>();
		while (true)
		{
			if (name.EndsWith(ResourceStrings.Lookup(-467466907), StringComparison.Ordinal))
			{
				stack.Push(new TextSpan
				{
					Start = 1
				});
				// The first two suffixes are trimmed by one character and the third by two. These
				// lengths must stay in step with the looked-up suffix strings.
				name = name.Substring(0, name.Length - 1);
				continue;
			}
			if (name.EndsWith(ResourceStrings.Lookup(-467466883), StringComparison.Ordinal))
			{
				stack.Push(new TextSpan
				{
					Start = 0
				});
				name = name.Substring(0, name.Length - 1);
				continue;
			}
			if (name.EndsWith(ResourceStrings.Lookup(-467466891), StringComparison.Ordinal))
			{
				stack.Push(new TextSpan
				{
					Start = 2,
					Length = 1
				});
				name = name.Substring(0, name.Length - 2);
				continue;
			}
			if (name.EndsWith(ResourceStrings.Lookup(-467467006), StringComparison.Ordinal))
			{
				int rank = 1;
				int openIndex = -1;
				// Scans backwards from the character before the matched final character. Each
				// comma adds one to the rank, so a '[' followed by two commas gives rank 3.
				for (int index = name.Length - 2; index >= 0; index--)
				{
					switch (name[index])
					{
					case ',':
						rank++;
						continue;
					case '[':
						openIndex = index;
						// Setting index to -1 ends the loop once the opening bracket is found.
						index = -1;
						continue;
					}
					// Only commas may appear between the brackets. Any other character makes the
					// name unparseable.
					throw new InvalidOperationException(ResourceStrings.Lookup(-467466981));
				}
				// The whole name was scanned without finding an opening bracket.
				if (openIndex < 0)
				{
					throw new InvalidOperationException(ResourceStrings.Lookup(-467466987));
				}
				name = name.Substring(0, openIndex);
				stack.Push(new TextSpan
				{
					Start = 2,
					Length = rank
				});
				continue;
			}
			break;
		}
		return stack;
	}

	/// <summary>
	/// Empties the stack it is given. Entries with an unknown Start code are skipped without
	/// changing the type.
	/// </summary>
	public static Type ApplyTypeModifiers(Type type, Stack<TextSpan> modifiers)
	{
		while (modifiers.Count > 0)
		{
			TextSpan modifier = modifiers.Pop();
			switch (modifier.Start)
			{
			case 2:
				// Rank 1 must use the parameterless overload. MakeArrayType(1) produces a
				// multi-dimensional rank-1 array type, which is a different type from an ordinary
				// single-dimension array.
				if (modifier.Length == 1)
				{
					type = type.MakeArrayType();
				}
				else
				{
					type = type.MakeArrayType(modifier.Length);
				}
				break;
			case 1:
				type = type.MakeByRefType();
				break;
			case 0:
				type = type.MakePointerType();
				break;
			}
		}
		return type;
	}

	/// <summary>
	/// Exact table entries are checked first, so object and string get their own codes instead of
	/// the reference-type fallback. Enums are tested before the general value-type fallback.
	/// </summary>
	public static int GetSerializationTypeCode(Type type)
	{
		if (TypeCodeTable.Codes.TryGetValue(type, out var value))
		{
			return value;
		}
		if (type.IsArray)
		{
			return 16;
		}
		if (type.IsValueType)
		{
			if (type.IsSubclassOf(EnumTypeRef))
			{
				return 13;
			}
			if (IsNullableType(type))
			{
				return 22;
			}
			return 24;
		}
		return 18;
	}
}
