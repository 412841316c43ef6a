/// <summary>
/// Base class that holds a <see cref="LogFileNameFormatter"/> and an <see cref="IDataFeedEngine"/>.
/// </summary>
public abstract class ContextBase
{
   private readonly LogFileNameFormatter store;
   private readonly IDataFeedEngine session;

   /// <summary>
   /// Initializes a new instance of the <see cref="ContextBase" /> class.
   /// </summary>
   /// <param name="db"></param>
   protected ContextBase(IDataFeedEngine db)
   {
      store = new LogFileNameFormatter();
      session = db;
   }

   /// <summary>
   /// Gets the <see cref="LogFileNameFormatter"/>.
   /// </summary>
   protected LogFileNameFormatter GetStore() => store;

   /// <summary>
   /// Gets the <see cref="IDataFeedEngine"/>.
   /// </summary>
   /// <returns>IDataFeedEngine.</returns>
   protected IDataFeedEngine GetSession() => session;
}
