/*
 * Collection holder that gets and sets a list of selected report tags.
 */
using System.Collections.Generic;

internal interface ISelectionHolder : ICcjCollectionHolder {
    IList<IReportTag> GetSelectedItems();
    void SetSelectedItems(IList<IReportTag> items);
}
