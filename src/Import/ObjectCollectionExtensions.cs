using System.Collections.Generic;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;

/// <summary>
/// The create and replace calls the transaction import makes on the trade collections: a new
/// object is made through the collection's factory (GetByKeys creates; the arguments go to the
/// factory), so it belongs to the collection's unit of work and shows in the collection.
/// </summary>
public static class ObjectCollectionExtensions
{
    public static SubT CreateObject<SubT>(this IObjectCollection<OpenTradeBaseObject> collection, params object[] arguments) where SubT : OpenTradeBaseObject
    {
        return collection.GetByKeys<SubT>(arguments);
    }

    public static SubT CreateObject<SubT>(this IObjectCollection<TradeExpenseObject> collection, params object[] arguments) where SubT : TradeExpenseObject
    {
        return collection.GetByKeys<SubT>(arguments);
    }

    public static SubT CreateObject<SubT>(this IObjectCollection<TradingNoteObject> collection, params object[] arguments) where SubT : TradingNoteObject
    {
        return collection.GetByKeys<SubT>(arguments);
    }

    /// <summary>
    /// The collection holds exactly the given items afterwards (an empty list clears it).
    /// </summary>
    public static void Replace<T>(this ICollection<T> collection, IEnumerable<T> items)
    {
        var newItems = new List<T>(items);
        collection.Clear();
        foreach (T item in newItems)
        {
            collection.Add(item);
        }
    }
}
