/*
 * Returns a read-only list of untyped objects.
 */
using System.Collections.Generic;

public interface IObjectListSource {
    IReadOnlyList<object> GetObjects();
}
