/*
 * Holds DelegateFactory's nested helpers for calling methods through generated code.
 * DynamicMethodCache emits a small DynamicMethod that loads every argument and calls a method or
 * constructor, caching one forwarder per method and call kind. DelegateBuilder binds a target and
 * a method's function pointer into a Func- or Action-shaped delegate, caching the delegate type
 * and its invoke method per method. DynamicMethodSupport checks once, during type initialization,
 * whether DynamicMethod can be used. Both caches are static dictionaries that lock on themselves,
 * so concurrent callers see one cached entry per key.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Security;

internal sealed partial class DelegateFactory
{
    /// <summary>
    /// Key of the forwarder cache. Equality compares the MethodBase by reference, not through
    /// Equals, together with the call-kind flag.
    /// </summary>
    private struct MethodKey : IEquatable<DelegateFactory.MethodKey>
    {
        private readonly MethodBase method;
        private readonly bool isVirtual;

        public MethodKey(MethodBase method, bool isVirtual)
        {
            this.method = method;
            this.isVirtual = isVirtual;
        }

        public MethodBase GetMethodBase()
        {
            return method;
        }

        public bool GetIsVirtual()
        {
            return isVirtual;
        }

        public override int GetHashCode()
        {
            // A bool hashes to 1 or 0, so the virtual key for a method with hash h hashes to h ^ 1
            // and the non-virtual key to h. Reference-equal keys always hash alike.
            return GetMethodBase().GetHashCode() ^ GetIsVirtual().GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Null or any boxed value that is not a MethodKey compares unequal.
            if (obj is DelegateFactory.MethodKey)
            {
                DelegateFactory.MethodKey other = (DelegateFactory.MethodKey)obj;
                return Equals(other);
            }

            return false;
        }

        public bool Equals(DelegateFactory.MethodKey other)
        {
            if (!ReferenceEquals(GetMethodBase(), other.GetMethodBase()))
            {
                return false;
            }

            return GetIsVirtual() == other.GetIsVirtual();
        }
    }

    /// <summary>
    /// A mutable pair of a name and a type, with no checks on either setter.
    /// </summary>
    private sealed class TargetInfo
    {
        private string targetName;
        private System.Type targetType;

        public string GetTargetName()
        {
            return targetName;
        }

        public void SetTargetName(string name)
        {
            targetName = name;
        }

        public System.Type GetTargetType()
        {
            return targetType;
        }

        public void SetTargetType(System.Type type)
        {
            targetType = type;
        }
    }

    /// <summary>
    /// Cache of emitted forwarders shared by all factories and keyed by method and call kind. A
    /// request for the same method with a different useVirtualCall gets its own forwarder.
    /// </summary>
    private static class DynamicMethodCache
    {
        /// <summary>
        /// Every read and write of this dictionary happens inside the lock taken on the dictionary
        /// itself.
        /// </summary>
        private static readonly Dictionary<DelegateFactory.MethodKey, MethodInfo> forwarders = new Dictionary<DelegateFactory.MethodKey, MethodInfo>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MethodBase CreateForwarder(DelegateFactory factory, ItemRecord record, MethodBase method, bool useVirtualCall)
        {
            // The lock covers lookup, emission and Add together. Without it, two threads could
            // both miss on one key and the second Add would throw on the duplicate.
            lock (forwarders)
            {
                MethodInfo forwarder;
                DelegateFactory.MethodKey key = new DelegateFactory.MethodKey(method, useVirtualCall);
                if (forwarders.TryGetValue(key, out forwarder))
                {
                    return forwarder;
                }

                MethodInfo methodInfo = method as MethodInfo;
                // Constructors are not MethodInfo, so their return type falls back to
                // DelegateFactory.VoidType.
                System.Type returnType = methodInfo != null ? methodInfo.ReturnType : DelegateFactory.VoidType;

                ParameterInfo[] parameters = method.GetParameters();
                System.Type[] argumentTypes;

                // Static methods take exactly their declared parameters. Instance methods gain a
                // receiver in slot 0, shifting every parameter up by one.
                if (method.IsStatic)
                {
                    argumentTypes = new System.Type[parameters.Length];
                    for (int index = 0; index < parameters.Length; index++)
                    {
                        argumentTypes[index] = parameters[index].ParameterType;
                    }
                }
                else
                {
                    argumentTypes = new System.Type[parameters.Length + 1];
                    System.Type declaringType = method.DeclaringType;
                    // A struct instance method expects its receiver by reference, so slot 0
                    // becomes a byref type and callvirt is turned off. The cache key was built
                    // earlier, so it still carries the caller's original flag.
                    if (declaringType.IsValueType)
                    {
                        declaringType = declaringType.MakeByRefType();
                        useVirtualCall = false;
                    }
                    argumentTypes[0] = declaringType;
                    for (int index = 0; index < parameters.Length; index++)
                    {
                        argumentTypes[index + 1] = parameters[index].ParameterType;
                    }
                }

                string name = string.Empty;

                if (forwarder == null)
                {
                    // A miss leaves forwarder null, so a new DynamicMethod is made here. The final
                    // true is DynamicMethod's skipVisibility flag, which lets the body call
                    // members that are not public.
                    forwarder = new DynamicMethod(name, returnType, argumentTypes, factory.GetForwarderModule(record.GetSize(), true), true);
                }

                ILGenerator il = ((DynamicMethod)forwarder).GetILGenerator();

                // Every slot is loaded in order, receiver first for instance methods. Example: an
                // instance method with two parameters emits Ldarg 0, 1 and 2, matching the
                // callee's stack layout.
                for (int index = 0; index < argumentTypes.Length; index++)
                {
                    il.Emit(OpCodes.Ldarg, (short)index);
                }

                ConstructorInfo constructor;

                // Emitting call, not newobj, runs the constructor on the object already passed in
                // slot 0, with no new allocation. The forwarder's return type is void here.
                if ((constructor = method as ConstructorInfo) != null)
                {
                    il.Emit(useVirtualCall ? OpCodes.Callvirt : OpCodes.Call, constructor);
                }
                else
                {
                    il.Emit(useVirtualCall ? OpCodes.Callvirt : OpCodes.Call, method as MethodInfo);
                }

                il.Emit(OpCodes.Ret);
                // Only fully emitted forwarders are cached; a failure during emission leaves no
                // entry behind.
                forwarders.Add(key, forwarder);
                return forwarder;
            }
        }
    }

    /// <summary>
    /// Pairs the flag byte taken from a SlotKey with the handler that owns it.
    /// </summary>
    private struct CodeEntry
    {
        public readonly byte code;
        public readonly DelegateFactory.MemberHandler owner;

        public CodeEntry(SlotKey key, DelegateFactory.MemberHandler handler)
        {
            code = key.GetFlag();
            owner = handler;
        }
    }

    /// <summary>
    /// A late-bound call shape: a target plus all arguments packed into one object array.
    /// </summary>
    private delegate object InvokeHandler(object target, object[] arguments);

    private static class DynamicMethodSupport
    {
        public static readonly bool IsSupported;

        /// <summary>
        /// The probe runs once per AppDomain. Any exception it raises leaves IsSupported false
        /// instead of failing type initialization.
        /// </summary>
        static DynamicMethodSupport()
        {
            try
            {
                IsSupported = CheckDynamicMethod();
            }
            catch
            {
                IsSupported = false;
            }
        }

        /// <summary>
        /// NoInlining keeps the DynamicMethod reference in its own method. If resolving that type
        /// fails, the exception therefore arises at this call, inside the static constructor's try
        /// block.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CheckDynamicMethod()
        {
            return !typeof(DynamicMethod).IsAbstract;
        }
    }

    private delegate void MemberHandler(DelegateFactory factory, TypedValue value);

    private sealed partial class MethodComparer
    {
        /// <summary>
        /// Sorts by flags ascending, breaking ties by timestamp descending. Example: equal flags
        /// with timestamps 10 and 20 return 20.CompareTo(10), a positive value, so the newer record
        /// sorts first.
        /// </summary>
        internal int Compare(RecordHeader first, RecordHeader second)
        {
            if (first.GetFlags() == second.GetFlags())
            {
                return second.GetTimestamp().CompareTo(first.GetTimestamp());
            }

            return first.GetFlags().CompareTo(second.GetFlags());
        }
    }

    /// <summary>
    /// A mutable single-flag struct; copies do not share changes to enabled.
    /// </summary>
    private struct FlagHolder
    {
        public bool enabled;
    }

    private static class DelegateBuilder
    {
        /// <summary>
        /// Maps each method to its constructed delegate type and that type's invoke method. Access
        /// is guarded by locking the dictionary.
        /// </summary>
        private static readonly Dictionary<MethodBase, KeyValuePair<System.Type, MethodInfo>>
            delegateTypes = new Dictionary<MethodBase, KeyValuePair<System.Type, MethodInfo>>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object CreateBoundDelegate(object target, MethodBase method, out MethodInfo invokeMethod)
        {
            KeyValuePair<System.Type, MethodInfo> delegateInfo = GetDelegateInfo(method);
            System.Type delegateType = delegateInfo.Key;

            // Delegate types have an (object, IntPtr) constructor. Activator passes it the target
            // and the method's native entry point, so the delegate is bound without
            // Delegate.CreateDelegate.
            object[] arguments = new object[2];
            arguments[0] = target;
            RuntimeMethodHandle handle = method.MethodHandle;
            arguments[1] = handle.GetFunctionPointer();
            Delegate result = (Delegate)Activator.CreateInstance(delegateType, arguments);
            // The invoke method is returned alongside so the caller can call the untyped delegate
            // through reflection or emitted code.
            invokeMethod = delegateInfo.Value;
            return result;
        }

        private static KeyValuePair<System.Type, MethodInfo> GetDelegateInfo(MethodBase method)
        {
            lock (delegateTypes)
            {
                KeyValuePair<System.Type, MethodInfo> cached;
                if (delegateTypes.TryGetValue(method, out cached))
                {
                    return cached;
                }

                // hasResult is false exactly when the return type is VoidType, which covers
                // constructors too. That case selects an Action type.
                System.Type returnType = (method as MethodInfo)?.ReturnType;
                if (returnType == null)
                    returnType = DelegateFactory.VoidType;

                bool hasResult = returnType != DelegateFactory.VoidType;

                ParameterInfo[] parameters = method.GetParameters();
                // The largest shapes below take nine inputs, so a method with more parameters is
                // rejected before any type is built.
                if (parameters.Length > 9)
                    throw new Exception(string.Format(ResourceStrings.Lookup(-467467712), parameters.Length));
                System.Type[] typeArguments = new System.Type[parameters.Length + (hasResult ? 1 : 0)];
                for (int index = 0; index < parameters.Length; index++)
                {
                    System.Type parameterType = parameters[index].ParameterType;
                    // By-ref and pointer types cannot be generic type arguments, so such
                    // parameters are rejected.
                    if (parameterType.IsByRef || parameterType.IsPointer)
                        throw new Exception(ResourceStrings.Lookup(-467467754));
                    typeArguments[index] = parameterType;
                }

                // The result type goes last, matching the Func shapes. Example: int M(string,
                // double) gives {string, double, int}, length 3, which selects Func2<string,
                // double, int>.
                if (hasResult)
                    typeArguments[typeArguments.Length - 1] = returnType;
                System.Type delegateType = hasResult ? GetFuncType(typeArguments) : GetActionType(typeArguments);
                // The member name comes from ResourceStrings. Its MethodInfo is cached with the
                // type, so later calls skip this lookup.
                MethodInfo invokeMethod = delegateType.GetMethod(ResourceStrings.Lookup(-467467295));
                var entry = new KeyValuePair<System.Type, MethodInfo>(delegateType, invokeMethod);
                delegateTypes.Add(method, entry);
                return entry;
            }
        }

        private static System.Type GetFuncType(System.Type[] typeArguments)
        {
            // An array of length n picks the Func shape with n - 1 inputs. hasResult guarantees at
            // least one type, and the earlier check caps the length at 10, so the null fallback is
            // not reached from GetDelegateInfo.
            switch (typeArguments.Length)
            {
            default:
                break;
            case 1:
                return typeof(Func0<>).MakeGenericType(typeArguments);
            case 2:
                return typeof(Func1<,>).MakeGenericType(typeArguments);
            case 3:
                return typeof(Func2<,,>).MakeGenericType(typeArguments);
            case 4:
                return typeof(Func3<,,,>).MakeGenericType(typeArguments);
            case 5:
                return typeof(Func4<,,,,>).MakeGenericType(typeArguments);
            case 6:
                return typeof(Func5<,,,,,>).MakeGenericType(typeArguments);
            case 7:
                return typeof(Func6<,,,,,,>).MakeGenericType(typeArguments);
            case 8:
                return typeof(Func7<,,,,,,,>).MakeGenericType(typeArguments);
            case 9:
                return typeof(Func8<,,,,,,,,>).MakeGenericType(typeArguments);
            case 10:
                return typeof(Func9<,,,,,,,,,>).MakeGenericType(typeArguments);
            }

            return null;
        }

        private static System.Type GetActionType(System.Type[] typeArguments)
        {
            // Length 0 gives the non-generic Action0; lengths 1 to 9 pick the Action shape with
            // that many inputs. The parameter check keeps longer arrays out.
            switch (typeArguments.Length)
            {
            default:
                break;
            case 0:
                return typeof(Action0);

            case 1:
                return typeof(Action1<>).MakeGenericType(typeArguments);
            case 2:
                return typeof(Action2<,>).MakeGenericType(typeArguments);
            case 3:
                return typeof(Action3<,,>).MakeGenericType(typeArguments);
            case 4:
                return typeof(Action4<,,,>).MakeGenericType(typeArguments);
            case 5:
                return typeof(Action5<,,,,>).MakeGenericType(typeArguments);
            case 6:
                return typeof(Action6<,,,,,>).MakeGenericType(typeArguments);
            case 7:
                return typeof(Action7<,,,,,,>).MakeGenericType(typeArguments);
            case 8:
                return typeof(Action8<,,,,,,,>).MakeGenericType(typeArguments);
            case 9:
                return typeof(Action9<,,,,,,,,>).MakeGenericType(typeArguments);
            }

            return null;
        }

        /// <summary>
        /// The number in each name counts inputs. FuncN returns its last type parameter, and
        /// variance annotations let inputs accept derived types and results widen to base types.
        /// </summary>
        internal delegate void Action3<in T0, in T1, in T2>(T0 p0, T1 p1, T2 p2);

        internal delegate T9 Func9<in T0, in T1, in T2, in T3, in T4, in T5, in T6, in T7, in T8, out T9>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7, T8 p8);

        internal delegate T1 Func1<in T0, out T1>(T0 p0);

        internal delegate void Action0();

        internal delegate T4 Func4<in T0, in T1, in T2, in T3, out T4>(T0 p0, T1 p1, T2 p2, T3 p3);

        internal delegate T6 Func6<in T0, in T1, in T2, in T3, in T4, in T5, out T6>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);

        internal delegate T7 Func7<in T0, in T1, in T2, in T3, in T4, in T5, in T6, out T7>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6);

        internal delegate void Action1<in T0>(T0 p0);

        internal delegate void Action9<in T0, in T1, in T2, in T3, in T4, in T5, in T6, in T7, in T8>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7, T8 p8);

        internal delegate T0 Func0<out T0>();

        internal delegate T8 Func8<in T0, in T1, in T2, in T3, in T4, in T5, in T6, in T7, out T8>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7);

        internal delegate void Action4<in T0, in T1, in T2, in T3>(T0 p0, T1 p1, T2 p2, T3 p3);

        internal delegate void Action5<in T0, in T1, in T2, in T3, in T4>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4);

        internal delegate void Action7<in T0, in T1, in T2, in T3, in T4, in T5, in T6>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6);

        internal delegate T2 Func2<in T0, in T1, out T2>(T0 p0, T1 p1);

        internal delegate T5 Func5<in T0, in T1, in T2, in T3, in T4, out T5>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4);

        internal delegate T3 Func3<in T0, in T1, in T2, out T3>(T0 p0, T1 p1, T2 p2);

        internal delegate void Action2<in T0, in T1>(T0 p0, T1 p1);

        internal delegate void Action6<in T0, in T1, in T2, in T3, in T4, in T5>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);

        internal delegate void Action8<in T0, in T1, in T2, in T3, in T4, in T5, in T6, in T7>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7);
    }
}
