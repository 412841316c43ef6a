/*
 * Both private Initialize overloads pack their arguments into an object array and pass it, with a
 * key, to the delegate factory's Invoke along with the resource stream from ResourceProvider. In
 * each, the finally block copies array entries back into the ref parameters, so the caller gets
 * them even when Invoke throws.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal sealed class StateSerializer : SerializationHelperException
{
   private static void Initialize(ref string message)
   {
      object[] arguments = new object[1] { message };

      DelegateFactory factory = ResourceProvider.GetDelegateFactory();

      Stream stream = ResourceProvider.GetResourceStream();

      try
      {
         factory.Invoke(stream, "", arguments);
      }
      finally
      {
         message = (string)arguments[0];
      }
   }

   private static void Initialize(ref SerializationInfo info, ref StreamingContext context, SerializationInfo sourceInfo, StreamingContext sourceContext)
   {
      object[] arguments = new object[4] { info, context, sourceInfo, sourceContext };

      DelegateFactory factory = ResourceProvider.GetDelegateFactory();

      Stream stream = ResourceProvider.GetResourceStream();

      try
      {
         factory.Invoke(stream, "d*U7ieT]V1", arguments);
      }
      finally
      {
         // Only the first two entries are copied back; sourceInfo and sourceContext are inputs
         // only.
         info = (SerializationInfo)arguments[0]; context = (StreamingContext)arguments[1];
      }
   }
}
