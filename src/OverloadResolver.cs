/*
 * Chooses which of a set of reflected methods to call for a list of script values. The constructor
 * caches each method's parameters and whether it ends in a params array. GetMatches keeps only
 * methods whose parameter count fits, packs trailing values into a script array for params
 * methods, and returns the first method whose values match its parameter types exactly. If none
 * matches exactly, it returns every count-compatible method in order.
 */
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System;

internal sealed class OverloadResolver {
    private readonly MethodCacheEntry[] candidates;
    public OverloadResolver(MethodBase[] methods) {
        MethodBase[] source = methods;
        // Parameters are read once here so that each GetMatches call reuses them, and IsValid
        // marks a method whose last parameter is a params array.
        candidates = source.Select((MethodBase method) => {
            ParameterInfo[] parameters = method.GetParameters();
            return new MethodCacheEntry {
                Method = new MethodDescriptor(method),
                Parameters = parameters,
                IsValid = HasParamArray(parameters)
            };
        }).ToArray();
    }
    public IEnumerable<InvocationFrame> GetMatches(Context context, FormulaValue[] arguments) {
        // A params method needs at least its fixed parameters, while any other method needs an
        // exact count. The stable ordering on IsValid then puts exact-count methods before params
        // methods.
        MethodCacheEntry[] applicable = candidates.Where<MethodCacheEntry>((MethodCacheEntry entry) => {
            if (entry.IsValid) {
                int fixedCount = entry.Parameters.Length - 1;
                return arguments.Length >= fixedCount;
            }
            else {
                return entry.Parameters.Length == arguments.Length;
            }
        }).OrderBy<MethodCacheEntry, bool>((MethodCacheEntry entry) => entry.IsValid).ToArray();

        // A sole applicable entry with an empty parameter list is returned at once with the raw
        // arguments, and no type check is done.
        if (applicable.Length == 1 && !CollectionHelpers.HasElements<ParameterInfo>(applicable[0].Parameters)) {
            yield return new InvocationFrame {
                Target = applicable[0],
                Arguments = arguments
            };
            yield break;
        }
        FormulaValue[][] packedArguments = new FormulaValue[applicable.Length][];

        for (int index = 0; index < applicable.Length; index++) {
            bool matches = true;
            MethodCacheEntry entry = applicable[index];
            // Packing makes a params entry's value list line up one-to-one with its parameters.
            packedArguments[index] = entry.IsValid ? PackArguments(context, entry.Parameters, arguments) : arguments;
            var values = packedArguments[index].Select((FormulaValue value) => value.ToObject()).ToArray();
            for (int position = 0; position < values.Length; position++) {
                object value = values[position];
                Type parameterType = entry.Parameters[position].ParameterType;
                if (value == null) {
                    if (AcceptsNull(parameterType)) {
                        continue;
                    }
                    matches = false;
                    break;
                }
                // Types must be equal, not merely assignable, so an Int32 value does not match an
                // Int64 or object parameter.
                if (value.GetType() != parameterType) {
                    matches = false;
                    break;
                }
            }

            if (matches) {
                yield return new InvocationFrame {
                    Target = entry,
                    Arguments = packedArguments[index]
                };
                yield break;
            }

        }

        // With no exact match, each applicable entry is yielded with its own packed arguments. An
        // empty applicable set yields nothing.
        for (int index = 0; index < applicable.Length; index++) {
            yield return new InvocationFrame {
                Target = applicable[index],
                Arguments = packedArguments[index]
            };
        }
    }

    /// <summary>
    /// For parameters (string, params object[]) and arguments [x, y, z], the result is [x, array(y,
    /// z)]. For [x] alone, the result is [x, empty array].
    /// </summary>
    private static FormulaValue[] PackArguments(Context context, ParameterInfo[] parameters, FormulaValue[] arguments) {
        int fixedCount = parameters.Length - 1;
        List<FormulaValue> leading = arguments.Take(fixedCount).ToList<FormulaValue>();
        List<FormulaValue> rest = arguments.Skip(fixedCount).ToList<FormulaValue>();
        // A single trailing value that is already an array is passed through unpacked.
        if (rest.Count == 1 && CollectionHelpers.FirstOrDefaultList<FormulaValue>(rest).Is<ArrayObject>()) {
            return arguments;
        }
        // An empty script array is built through the context, and the surplus values are appended
        // to it with the prototype's Push.
        FormulaExpression packed = context.GetArrayConstructor().Construct(FormulaArguments.Empty);
        context.GetArrayConstructor().GetPrototypeObject().Push(packed, rest.ToArray());
        leading.Add(packed);
        return leading.ToArray();
    }

    private static bool HasParamArray(ParameterInfo[] parameters) {
        if (parameters.Length == 0) {
            return false;
        }
        return Attribute.IsDefined(parameters.Last<ParameterInfo>(), typeof(ParamArrayAttribute));
    }

    /// <summary>
    /// Null fits any reference type or a Nullable&lt;T&gt;, but not a plain value type such as int.
    /// </summary>
    private static bool AcceptsNull(Type type) {
        if (!type.IsValueType) {
            return true;
        }
        return Nullable.GetUnderlyingType(type) != null;
    }
}
