using System;
using System.IO;

/// <summary>
/// The <see cref="EventArgs" /> carrying a <see cref="SerializationHelperException"/>.
/// </summary>
public sealed class ExceptionEventArgs : EventArgs
{
   private SerializationHelperException exception;

   /// <summary>
   /// Initializes a new instance of the <see cref="ExceptionEventArgs" /> class.
   /// </summary>
   /// <param name="exception">The exception.</param>
   public ExceptionEventArgs(SerializationHelperException exception)
   {
      Initialize(exception);
   }

   /// <summary>
   /// Gets the exception.
   /// </summary>
   /// <value>The exception.</value>
   /// <returns>Exception.</returns>
   public SerializationHelperException Exception { get { return exception; } }

   private void Initialize(SerializationHelperException value)
   {
      object[] arguments = new object[2] { this, value };

      DelegateFactory factory = ResourceProvider.GetDelegateFactory();

      Stream stream = ResourceProvider.GetResourceStream();

      factory.Invoke(stream, "d*U7ieZdY4", arguments);
   }
}
