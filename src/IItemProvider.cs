/*
 * Supplies a sequence of component versions.
 */
using System.Collections.Generic;

internal interface IItemProvider {
    IEnumerable<ComponentVersion> GetItems();
}
