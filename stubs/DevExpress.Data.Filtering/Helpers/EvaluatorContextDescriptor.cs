// Stands in for DevExpress.Data.Filtering.Helpers.EvaluatorContextDescriptor: how the in-memory
// evaluator reads members, collections and type names of the objects it evaluates.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace DevExpress.Data.Filtering.Helpers
{
    /// <summary>A member name that the object being evaluated does not have.</summary>
    public class InvalidPropertyPathException : Exception
    {
        public InvalidPropertyPathException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Reads one member of an object by name, the objects of a collection member, and resolves type
    /// names. The default reads public instance properties and fields by reflection; a persistence
    /// layer overrides it to read its own member metadata.
    /// </summary>
    public class EvaluatorContextDescriptor
    {
        private static readonly ConcurrentDictionary<(Type, string), MemberInfo> members = new ConcurrentDictionary<(Type, string), MemberInfo>();
        private static readonly ConcurrentDictionary<string, Type> types = new ConcurrentDictionary<string, Type>();
        private static readonly ConcurrentDictionary<string, int> misses = new ConcurrentDictionary<string, int>();

        public static EvaluatorContextDescriptor Default { get; } = new EvaluatorContextDescriptor();

        /// <summary>The value of the member <paramref name="memberName"/> (a single name, no dots) of <paramref name="source"/>.</summary>
        public virtual object GetPropertyValue(object source, string memberName)
        {
            if (source == null)
            {
                return null;
            }

            var member = members.GetOrAdd((source.GetType(), memberName), key => FindMember(key.Item1, key.Item2));
            switch (member)
            {
                case PropertyInfo property:
                    return property.GetValue(source);
                case FieldInfo field:
                    return field.GetValue(source);
                default:
                    throw new InvalidPropertyPathException("'" + source.GetType().FullName + "' has no member '" + memberName + "'.");
            }
        }

        /// <summary>The objects of the collection member <paramref name="memberName"/>; empty when the member is null.</summary>
        public virtual IEnumerable GetCollectionObjects(object source, string memberName)
        {
            var value = GetPropertyValue(source, memberName);
            if (value == null)
            {
                return new object[0];
            }

            if (value is string || !(value is IEnumerable collection))
            {
                throw new InvalidPropertyPathException("Member '" + memberName + "' of '" + source.GetType().FullName + "' is not a collection.");
            }

            return collection;
        }

        /// <summary>The type a criteria text names (full or short name), or null when none is known.</summary>
        public virtual Type ResolveType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }

            if (types.TryGetValue(typeName, out var known))
            {
                return known;
            }

            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (misses.TryGetValue(typeName, out var assemblyCount) && assemblyCount == assemblies.Length)
            {
                return null;
            }

            var found = Type.GetType(typeName, false)
                ?? assemblies.Select(a => SafeGetType(a, typeName)).FirstOrDefault(t => t != null)
                ?? assemblies.SelectMany(SafeGetTypes).FirstOrDefault(t => t.Name == typeName);
            if (found != null)
            {
                types[typeName] = found;
            }
            else
            {
                // An unknown name is looked for again only once more assemblies have loaded.
                misses[typeName] = assemblies.Length;
            }

            return found;
        }

        /// <summary>Whether <paramref name="source"/> is of the named type or derives from it.</summary>
        public virtual bool IsInstanceOfType(object source, string typeName)
        {
            if (source == null || string.IsNullOrEmpty(typeName))
            {
                return false;
            }

            // The object's own classes and interfaces are matched by full or short name first, so a
            // same-named type elsewhere cannot decide the answer.
            var ownType = source.GetType();
            for (var current = ownType; current != null; current = current.BaseType)
            {
                if (current.FullName == typeName || current.Name == typeName)
                {
                    return true;
                }
            }

            if (ownType.GetInterfaces().Any(i => i.FullName == typeName || i.Name == typeName))
            {
                return true;
            }

            var type = ResolveType(typeName);
            return type != null && type.IsInstanceOfType(source);
        }

        private static MemberInfo FindMember(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            for (var current = type; current != null; current = current.BaseType)
            {
                var property = current.GetProperty(name, flags | BindingFlags.DeclaredOnly);
                if (property != null && property.GetIndexParameters().Length == 0 && property.CanRead)
                {
                    return property;
                }

                var field = current.GetField(name, flags | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return field;
                }
            }

            return null;
        }

        private static Type SafeGetType(Assembly assembly, string name)
        {
            try
            {
                return assembly.GetType(name, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static Type[] SafeGetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
            catch (Exception)
            {
                return new Type[0];
            }
        }
    }
}
