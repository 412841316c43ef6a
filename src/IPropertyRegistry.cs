/*
 * Registry for one property: its value type and name, a settable converter, and a settable mapping
 * that is either a property link or an enumerable cache. It also returns lookups by name and by
 * code, a dependency tree and a subscriber sequence.
 */
using System;
using System.Collections.Generic;

public interface IPropertyRegistry
{
    Type GetValueType();
    string GetPropertyName();
    Func<object, object> GetConverter();
    void SetConverter(Func<object, object> converter);
    IEither<PropertyLink, EnumerableCache> GetMapping();
    void SetMapping(IEither<PropertyLink, EnumerableCache> mapping);
    Dictionary<string, PropertyLink> GetLookupByName();
    Dictionary<string, EnumerableCache> GetLookupByCode();
    PropertyDependencyTree<string, IMessageSubscriber> GetIndex();
    ResultList<IMessageSubscriber> GetSequence();
}
