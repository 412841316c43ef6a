/*
 * Get and replace access to a list of OptionListNode items held by an implementer.
 */
using System.Collections.Generic;

internal interface ICcjCollectionHolder
{
    IList<OptionListNode> GetItems();
    void SetItems(IList<OptionListNode> items);
}
