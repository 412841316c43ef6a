/*
 * Deep-copies XPO persistent objects into another session, following references and aggregated
 * collections. Each original maps to one clone in a dictionary that lives as long as the copier,
 * so shared references, cycles and repeated Copy calls reuse earlier clones. Every public overload
 * funnels into CopyObject.
 */
using System.Collections;
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;

public sealed class ObjectGraphCopier
{
    private readonly Dictionary<object, object> clones;
    private readonly Session originalSession;
    private readonly Session targetSession;
    
    public ObjectGraphCopier(Session originalSession, Session targetSession)
    {
        this.clones = new Dictionary<object, object>();
        this.originalSession = originalSession;
        this.targetSession = targetSession;
    }

    public T Copy<T>(T original) where T : class, IXPSimpleObject
    {
       return this.Copy(original, this.targetSession, false);
    }
    public T Copy<T>(T original, bool loadFromDb) where T : class, IXPSimpleObject
    {
        return (T)this.CopyObject(original, this.targetSession, loadFromDb);
    }
    public object Copy(IXPSimpleObject original)
    {
        return this.CopyObject(original, this.targetSession, false);
    }
    public object Copy(IXPSimpleObject original, bool loadFromDb)
    {
        return this.CopyObject(original, this.targetSession, loadFromDb);
    }
    public T Copy<T>(T original, Session clonedSession, bool loadFromDb) where T : class, IXPSimpleObject
    {
        return (T)this.CopyObject(original, clonedSession, loadFromDb);
    }

    private object CopyObject(IXPSimpleObject original, Session clonedSession, bool loadFromDb)
    {
        if (original == null)
            return null;

        if (this.clones.ContainsKey(original))
            return this.clones[original];

        object clone;
        var cloneClassInfo = clonedSession.GetClassInfo(original.GetType());
        clone = null;
        // With loadFromDb, the target session is searched by the original's key; a miss falls
        // through to creating a new object.
        if (loadFromDb)
        {
            clone = clonedSession.GetObjectByKey(cloneClassInfo, original.Session.GetKeyValue(original));
        }
        if (clone == null)
        {
            clone = cloneClassInfo.CreateNewObject(clonedSession);
        }
        // Registered before any members are copied, so a reference leading back to this original
        // returns the clone under construction instead of recursing without end.
        this.clones.Add(original, clone);

        // Key and service fields are skipped, so the clone keeps the key it was loaded or created
        // with.
        foreach (var memberInfo in cloneClassInfo.PersistentProperties)
            if (!(memberInfo is ServiceField) && !memberInfo.IsKey)
            {
                object value;
                if (memberInfo.ReferenceType != null)
                {
                    object present =memberInfo.GetValue(clone);
                    // Without loadFromDb, a reference the clone already holds is kept. With
                    // loadFromDb, the original's reference is always copied recursively.
                    if (present!=null && !loadFromDb)
                    {
                        value = present;
                    }
                    else
                        value = this.CopyObject((IXPSimpleObject)memberInfo.GetValue(original), clonedSession, loadFromDb);
                }
                    
                else
                    value = memberInfo.GetValue(original);
                memberInfo.SetValue(clone, value);
            }

        foreach (var member in cloneClassInfo.CollectionProperties)
        {
            // Only aggregated collections are copied. Items are read through an ArrayList snapshot
            // of the original collection, and each copy is added to the clone's collection.
            if (member.HasAttribute(typeof(AggregatedAttribute)))
            {
                var cln = (XPBaseCollection)member.GetValue(clone);
                foreach (var item in new ArrayList((XPBaseCollection)member.GetValue(original)))
                {
                    cln.BaseAdd(this.CopyObject((IXPSimpleObject)item, clonedSession, loadFromDb));
                }
            }
        }

        return clone;
    }
}
