/*
 * Enumerable list of Contract items with a count and a parameterless GetAt accessor.
 */
using System.Collections.Generic;

internal interface INordelorList : IEnumerable<Contract>
{
    Contract GetAt();
    int Count { get; }
}
