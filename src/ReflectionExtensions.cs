/*
 * Gathers reflection and expression-tree helpers: checking a type's public static properties and
 * methods against descriptors, finding types in an assembly, reading member names out of lambda
 * expressions, compiling getter and setter delegates, reading dotted property paths and comparing
 * generic type definitions. The matching methods index the type's members by name once, then walk
 * the requirement list and return false at the first mismatch. The name helpers walk an expression
 * body from the outermost node inward. The delegate builders build and compile a new lambda on
 * every call, so a caller that reads often should keep the returned delegate.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using System.Collections.Generic;

public static class ReflectionExtensions {

    public static string PassThrough(string value) => value;

    public static Assembly ExecutingAssembly() => Assembly.GetExecutingAssembly();

    public static bool MatchesStaticProperties<T>(FieldDescriptor[] fields)
        => MatchesStaticProperties(typeof(T), fields);

    public static bool MatchesStaticProperties(Type type, FieldDescriptor[] fields) {
        var properties = type.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
        var propertiesByName = properties.ToDictionary(p => p.Name);

        foreach (var field in fields) {
            if (!propertiesByName.TryGetValue(field.GetName(), out var property)) {
                if (!field.GetIsRequired())
                    return false;
            }
            else if (property.PropertyType != field.GetValueType()) {
                return false;
            }
        }
        return true;
    }

    public static bool MatchesStaticMethods<T>(MethodRequirement[] methods)
        => MatchesStaticMethods(typeof(T), methods);

    public static bool MatchesStaticMethods(Type type, MethodRequirement[] methods) {
        var typeMethods = type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
        // Overloaded static methods share one name, so they are grouped by name and a requirement
        // matches when any overload fits.
        var methodsByName = typeMethods.ToLookup(m => m.Name);

        foreach (var method in methods) {
            if (!methodsByName.Contains(method.GetName())) {
                if (!method.GetIsRequired())
                    return false;
                continue;
            }

            if (!methodsByName[method.GetName()].Any(typeMethod => _matchesSignature(typeMethod, method)))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Return and parameter types are compared exactly and by position, and parameter names are
    /// ignored; a ref int parameter has type Int32&amp; and so does not match int.
    /// </summary>
    private static bool _matchesSignature(MethodInfo typeMethod, MethodRequirement method) {
        if (typeMethod.ReturnType != method.GetReturnType())
            return false;

        var parameters = typeMethod.GetParameters();
        if (parameters.Length != method.GetParameterTypes().Length)
            return false;

        for (var i = 0; i < method.GetParameterTypes().Length; i++) {
            if (method.GetParameterTypes()[i] != parameters[i].ParameterType)
                return false;
        }
        return true;
    }

    public static bool IsInstantiable<T>() => IsInstantiable(typeof(T));

    public static bool IsInstantiable(Type type) {
        // Value types count as instantiable because they have an implicit default value,
        // though GetConstructor finds no parameterless constructor on them.
        if (type.IsValueType)
            return true;

        // Only a public parameterless instance constructor counts, so a class whose constructors
        // all take arguments or are non-public yields false.
        var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.CreateInstance, null, new Type[0], null);
        return constructor != null;
    }

    /// <summary>
    /// The comparison is exact and ordinal, so "A" does not include types in "A.B", and a null
    /// nameSpace selects the types of the global namespace.
    /// </summary>
    public static Type[] GetTypesInNamespace(Assembly assembly, string nameSpace)
        => assembly.GetTypes().
            Where(t => string.Equals(t.Namespace, nameSpace, StringComparison.Ordinal)).
            ToArray();

    public static string GetPropertyName<ObjectT, PropertyT>(Expression<Func<ObjectT, PropertyT>> exp) 
        => _getFullPropertyName(exp.Body);

    private static string _getFullPropertyName(Expression exp) {
        var prNames = _getChainPropertiesNames(exp); 
        return string.Join(".", prNames); // QuotesType.QuotesName
    }

    public static string[] GetMemberNames<T>(Expression<Func<T>> exp) {
        var body = exp.Body;
        return _getChainPropertiesNames(body);
    }

    public static string[] GetMemberNames<ObjectT, PropertyT>(Expression<Func<ObjectT, PropertyT>> exp) {
        var body = exp.Body;
        return _getChainPropertiesNames(body);
    }

    /// <summary>
    /// For o =&gt; o.Quotes.Name the walk first meets Name, then Quotes, then stops at the
    /// parameter o, giving ["Quotes", "Name"]. A method call is allowed only when its name equals
    /// the value returned by EnumerableExtensions.GetCachedValue(); any other method throws.
    /// </summary>
    private static string[] _getChainPropertiesNames(Expression exp) {
        MethodCallExpression outerExpression = null;
        var answer = new List<string>();
        // The walk stops at a ParameterExpression, at a ConstantExpression such as a Func<T>
        // closure, or at the missing target of a static member.
        while(exp != null && exp.NodeType != ExpressionType.Parameter && exp.NodeType != ExpressionType.Constant) {
            var callExpression = exp as MethodCallExpression;
            if (null != callExpression) {
                outerExpression = callExpression;
                if (outerExpression.Method.Name != EnumerableExtensions.GetCachedValue()) {
                    throw new Exception("Only [].Cast() expression supported");
                }

                // The walk goes on through the call's first argument, which for an extension
                // method is the receiver.
                exp = outerExpression.Arguments[0];
                continue;
            }

            if ((exp as MemberExpression) is MemberExpression propertyExpression) {
                var name = propertyExpression.Member.Name;
                // Names are inserted at the front because the walk goes from the outermost member
                // inward, so the array ends up in source order.
                answer.Insert(0, name);
                exp = propertyExpression.Expression;
                continue;
            }

            if ((exp as UnaryExpression) is UnaryExpression unaryExpression) {
                // Unary nodes such as the Convert that boxes a value-type member are skipped
                // without adding a name.
                exp = unaryExpression.Operand;
                continue;
            }

            throw new ArgumentException("Unexpected expression node type");
        }

        return answer.ToArray();
    }

    public static string GetMemberName<ObjectT, PropertyT>(Expression<Func<ObjectT, PropertyT>> memberExpression) 
        => _getMemberName(memberExpression.Body);
    public static string GetMemberName<T>(Expression<Func<T, object>> memberExpression) 
        => _getMemberName(memberExpression.Body);
    public static string GetMemberName<T>(Expression<Func<T>> memberExpression) 
        => _getMemberName(memberExpression.Body);
    public static string GetMemberName<T>(Expression<Action<T>> memberExpression) 
        => _getMemberName(memberExpression.Body);

    /// <summary>
    /// Only the last member name is returned: for x =&gt; x.A.B the result is "B". In the unary
    /// case, such as x =&gt; x.Count boxed to object, the operand is cast to MemberExpression, so a
    /// conversion wrapped around a method call throws InvalidCastException. A bare parameter, x
    /// =&gt; x, gives an empty string.
    /// </summary>
    private static string _getMemberName(Expression exp) {
        if (exp is MemberExpression) {
            return ((MemberExpression)exp).Member.Name;
        }

        if (exp is UnaryExpression) {
            return ((MemberExpression) ((UnaryExpression) exp).Operand).Member.Name;
        }

        if (exp is MethodCallExpression) {
            return ((MethodCallExpression) exp).Method.Name;
        }

        if (exp is ParameterExpression) {
            return string.Empty;
        }

        throw new ArgumentException("Unexpected expression node type");
    }

    /// <summary>
    /// Builds o =&gt; o.name and compiles it; Expression.Property throws ArgumentException when
    /// ObjectT has no such property. A Convert node is added only when the property type differs,
    /// for example to box an int property read as object or widen it to long.
    /// </summary>
    public static Func<ObjectT, PropertyT> CreatePropertyGetter<ObjectT, PropertyT>(string name) {
        var param = Expression.Parameter(typeof(ObjectT), "o");
        var prop = Expression.Property(param, name);

        var propType = typeof(PropertyT);
        bool needConvert = prop.Type != propType;

        if (needConvert) {
            var convertExp = Expression.Convert(prop, typeof(PropertyT));
            var convertLambda = Expression.Lambda<Func<ObjectT, PropertyT>>(convertExp, param);
            return convertLambda.Compile();
        }
        else {
            var lambda = Expression.Lambda<Func<ObjectT, PropertyT>>(prop, param);
            return lambda.Compile();
        }
    }

    public static Func<object, T> CreatePropertyGetter<T>(object o, string name) 
        => CreatePropertyGetter<T>(o.GetType(), name);

    public static Func<object, T> CreatePropertyGetter<T>(Type type, string name) 
        => CreatePropertyGetter<T>(type.GetProperty(name));

    /// <summary>
    /// The instance arrives as object and is cast to the property's declaring type, so the same
    /// getter serves derived instances, and an instance of an unrelated type throws
    /// InvalidCastException when the delegate is called. The result is converted to T, boxing value
    /// types when T is object.
    /// </summary>
    private static Func<object, T> CreatePropertyGetter<T>(PropertyInfo property) {
        var param = Expression.Parameter(typeof(object), "instance");
        var convertedParam = Expression.Convert(param, property.DeclaringType);
        var prop = Expression.Property(convertedParam, property);
        var convertedProperty = Expression.Convert(prop, typeof(T));
        var lambda = Expression.Lambda<Func<object, T>>(convertedProperty, param);
        return lambda.Compile();
    }

    public static Func<object, T> CreateFieldGetter<T>(object o, string name) 
        => CreateFieldGetter<T>(o.GetType(), name);
    public static Func<object, T> CreateFieldGetter<T>(Type type, string name) 
        => CreateFieldGetter<T>(type.GetField(name));

    /// <summary>
    /// Works like the property getter: the instance is cast to the field's declaring type and the
    /// field value is converted to T.
    /// </summary>
    private static Func<object, T> CreateFieldGetter<T>(FieldInfo field) {
        var param = Expression.Parameter(typeof(object), "instance");
        var convertedParam = Expression.Convert(param, field.DeclaringType);
        var prop = Expression.Field(convertedParam, field);
        var convertedProperty = Expression.Convert(prop, typeof(T));
        var lambda = Expression.Lambda<Func<object, T>>(convertedProperty, param);
        return lambda.Compile();
    }

    /// <summary>
    /// The incoming value is converted to the property type when the two differ; Expression.Assign
    /// throws ArgumentException when the property has no setter.
    /// </summary>
    public static System.Action<ObjectT, PropertyT> CreatePropertySetter<ObjectT, PropertyT>(string name) {
        var param = Expression.Parameter(typeof(ObjectT), "o");
        var value = Expression.Parameter(typeof(PropertyT), "value");

        var prop = Expression.Property(param, name);

        bool needConvert = prop.Type != typeof(PropertyT);

        var assign = needConvert ?
            Expression.Assign(prop, Expression.Convert(value, prop.Type)) :
            Expression.Assign(prop, value);

        return Expression.Lambda<System.Action<ObjectT, PropertyT>>(assign, param, value).Compile();
    }

    // Format: Get Property value
    public static object GetNestedValue(object o, string propertyName) {

        // A null, empty or whitespace path returns the object itself.
        if (string.IsNullOrWhiteSpace(propertyName))
            return o;

        var properties = propertyName.Split('.');
        object answer = o;
        foreach (var property in properties) {
            // Each segment is resolved on the runtime type of the current value, so "A.B" reads
            // o.A and then B on whatever object A holds; a null intermediate value throws
            // NullReferenceException.
            answer = answer.GetType().GetProperty(property).GetValue(answer, null);
        }
        return answer;
    }

    public static IEnumerable<Type> GetTypesAssignableTo(Assembly assembly, Type assignableType) {
        // Interfaces are abstract and therefore excluded; assignableType itself is included when
        // it is a concrete type of this assembly. GetTypes runs at once, while the filter runs
        // lazily on enumeration.
        var answer = assembly.GetTypes().
            Where(t => assignableType.IsAssignableFrom(t) && !t.IsAbstract);
        return answer;
    }

    public static Dictionary<string, object> ToPropertyDictionary(object o) {
        if (o == null)
            return new Dictionary<string, object>();

        var properties = o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
        var answer = new Dictionary<string, object>();

        foreach (var property in properties) {
            // Indexers are skipped because GetValue without index arguments would throw for them.
            if (property.GetIndexParameters().Length > 0)
                continue;
            var propertyValue = property.GetValue(o);
            answer.Add(property.Name, propertyValue);
        }
        return answer;
    }

    /// <summary>
    /// Despite the name, the result also holds every base class up to System.Object; Distinct
    /// removes interfaces that a base class repeats.
    /// </summary>
    public static IEnumerable<Type> GetAllInterfaces(Type type) {
        IEnumerable<Type> answer = type.GetInterfaces();
        var baseType = type.BaseType;
        while (baseType != null) {
            answer = answer.
                Concat(Enumerable.Repeat(baseType, 1)).
                Concat(baseType.GetInterfaces());

            baseType = baseType.BaseType;
        }
        return answer.Distinct();
    }

    public static bool IsAssignable<TTarget, TSource>() => typeof(TTarget).IsAssignableFrom(typeof(TSource)); 

    /// <summary>
    /// A non-generic baseType always yields false. For List&lt;int&gt; and IEnumerable&lt;&gt;,
    /// List&lt;&gt; differs from IEnumerable&lt;&gt;, but the interface IEnumerable&lt;int&gt;
    /// shares the definition, so the result is true.
    /// </summary>
    public static bool IsDerivedFrom(this Type sourceType, Type baseType) {
        if (sourceType == baseType) 
            return false;

        return IsSameGenericDefinition(sourceType, baseType) || GetAllInterfaces(sourceType).Any(t => IsSameGenericDefinition(t, baseType));
    }

    /// <summary>
    /// When either side is an open definition, only the definitions are compared; when both are
    /// closed, their type arguments must also match in order, so List&lt;int&gt; against
    /// List&lt;string&gt; is false.
    /// </summary>
    public static bool IsSameGenericDefinition(Type sourceType, Type baseType) {
        if (!sourceType.IsGenericType || !baseType.IsGenericType) 
            return false;

        var genericType = sourceType.IsGenericTypeDefinition ? sourceType : sourceType.GetGenericTypeDefinition();
        var genericBaseType = baseType.IsGenericTypeDefinition ? baseType : baseType.GetGenericTypeDefinition();

        if (baseType.IsGenericTypeDefinition || sourceType.IsGenericTypeDefinition) {
            return genericType == genericBaseType;
        }
        return genericType == genericBaseType && _checkGenericTypeAssignableFrom(sourceType, baseType);
    }

    private static bool _checkGenericTypeAssignableFrom(Type sourceType, Type baseType) {
        var genericBaseTypes = baseType.GetGenericArguments();
        var genericTypes = sourceType.GetGenericArguments();
        // Arguments are compared exactly with no variance, so IEnumerable<string> does not match
        // IEnumerable<object>.
        return genericBaseTypes.SequenceEqual(genericTypes);
    }
}
