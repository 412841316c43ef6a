/*
 * Helpers for IOrdered model objects: pick the next display order value, or move an element up or
 * down by exchanging Order values with its list neighbour.
 */
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;

public sealed class DisplayOrderHelper
{
    public static int GetNextOrder<T>(IList<T> modelObjectCollection) where T: ModelObjectBase, IOrdered {
        // Starting at 0 means an empty list gives 1 and negative orders are ignored; orders {3, 7,
        // 5} give 8.
        int num = 0;
        foreach (T item in modelObjectCollection) {
            num = Math.Max(num, item.Order);
        }
        return (num + 1);
    }

    public static void MoveUp<T>(IObjectCollection<T> editor, T element) where T: ModelObjectBase, IOrdered {
        int index = editor.DatabaseModelObjectCollection.IndexOf(element);
        // Index 0, or -1 for an element not in the list, leaves orders unchanged. Only Order
        // values swap; the list itself is not rearranged here.
        if (index > 0) {
            T previous = editor.DatabaseModelObjectCollection[index - 1];
            int previousOrder = previous.Order;
            previous.Order = element.Order;
            element.Order = previousOrder;
        }
    }

    public static void MoveDown<T>(IObjectCollection<T> editor, T element) where T: ModelObjectBase, IOrdered {
        int index = editor.DatabaseModelObjectCollection.IndexOf(element);
        int lastIndex = editor.DatabaseModelObjectCollection.Count - 1;
        if (index < lastIndex) {
            T next = editor.DatabaseModelObjectCollection[index + 1];
            int nextOrder = next.Order;
            next.Order = element.Order;
            element.Order = nextOrder;
        }
    }
}
