// Stands in for Fasterflect's MethodInvoker delegate and its DelegateForCallMethod extension,
// written from the program's calls (IndexedPropertyBinding) on plain reflection.
using System.Reflection;

namespace Fasterflect
{
    /// <summary>
    /// Calls a method on target (null for a static method) with the given arguments and returns
    /// its result (null for a void method).
    /// </summary>
    public delegate object MethodInvoker(object target, object[] parameters);

    public static class MethodInfoExtensions
    {
        /// <summary>
        /// A delegate that calls the method through reflection. An exception thrown by the method
        /// itself reaches the caller unwrapped.
        /// </summary>
        public static MethodInvoker DelegateForCallMethod(this MethodInfo method)
        {
            return (target, parameters) =>
            {
                try
                {
                    return method.Invoke(target, parameters);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
            };
        }
    }
}
