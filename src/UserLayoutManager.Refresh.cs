/*
 * Reloads whichever layout collections have already been loaded, then tells listeners that a
 * refresh has happened.
 */
#region Using Directives

using System;

#endregion

public sealed partial class UserLayoutManager
{
    public override void Refresh()
    {
        // Checking IsValueCreated first means a refresh never forces a collection that was never
        // used to load.
        if (LazyDatabaseModelObjectCollection.IsValueCreated())
        {
            GetLayoutObjects().Refresh();
        }

        if (LazyLayoutCategoryCollection.IsValueCreated())
        {
            LayoutCategoryCollection.Refresh();
        }

        // Listeners are notified even when neither collection was refreshed.
        RaiseRefreshed(this, EventArgs.Empty);
    }
}
