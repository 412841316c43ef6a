/*
 * Persists a named, per-user group of testing values together with a domain key that is resolved
 * against DomainCatalog.Current() when read. The values are an aggregated collection, so the set
 * owns them and they are removed with it. BaseDomainEntry and DomainEntry each look the key up
 * again on every read, through two different catalog lookups. Both throw InvalidOperationException
 * when the key is not found.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.Formula.Parameter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PortfolioManager.DatabaseModel.Formula
{
 public class TestingDataSetObject : ModelObjectBase
 {
  public TestingDataSetObject(UnitOfWork unitOfWork) : base(unitOfWork)
  {
  }

  private TypeSafeObjectID<TestingDataSetObject> fTypeSafeTestingDataSetObjectID;
  private UserObject fUserObject;
  private string fName;
  private int fDomainKey;
  private string fDescription;

  #region Construction

  /// <summary>
  /// Only Name gets a default. On a new object, Description stays null and DomainKey stays 0.
  /// </summary>
  public override void AfterConstruction()
  {
   base.AfterConstruction();

   Name = string.Empty;
  }

  #endregion

  #region TypeSafeTestingDataSetObjectID

  [NonPersistent]
  public TypeSafeObjectID<TestingDataSetObject> TypeSafeTestingDataSetObjectID
  {
   get
   {
    if (fTypeSafeTestingDataSetObjectID == null)
     fTypeSafeTestingDataSetObjectID = this;

    return fTypeSafeTestingDataSetObjectID;
   }
  }

  #endregion

  [Association("UserObject-TestingDataSetObjects")]
  public UserObject UserObject
  {
   get { return fUserObject; }
   set { SetPropertyValue("UserObject", ref fUserObject, value); }
  }

  [Aggregated, Association("TestingDataSetObject-TestingValueBaseObjects")]
  public IList<TestingValueBaseObject> TestingValueBaseObjects
  {
   get { return GetList<TestingValueBaseObject>("TestingValueBaseObjects"); }
  }

  /// <summary>
  /// The unique index covers Name together with UserObject. Two sets of the same user cannot share
  /// a name, but sets of different users can. Size(64) limits the column to 64 characters.
  /// </summary>
  [Size(64), Indexed("UserObject", Unique = true)]
  public string Name
  {
   get { return fName; }
   set { SetPropertyValue("Name", ref fName, value); }
  }

  /// <summary>
  /// Nothing is cached. With DomainKey 7 and no entry 7 in the current catalog, every read throws
  /// InvalidOperationException, so set DomainKey before reading this.
  /// </summary>
  [NonPersistent, FieldLabel("DomainKey")]
  public BaseDomainEntry BaseDomainEntry
  {
   get
   {
    var domainEntriesHolder = DomainCatalog.Current();

    if (domainEntriesHolder.TryGetEntry(DomainKey, out BaseDomainEntry baseDomainEntry))
    {
     return baseDomainEntry;
    }

    throw new InvalidOperationException("Could not find BaseDomainEntry in DomainEntryCollectionHolder");
   }
  }

  /// <summary>
  /// Uses the catalog's by-id dictionary instead of TryGetEntry. The two properties do not share a
  /// lookup or a result.
  /// </summary>
  [NonPersistent, FieldLabel("DomainKey")]
  public DomainEntryBase DomainEntry
  {
   get
   {
    ReadOnlyDictionary<int, DomainEntryBase> domainEntries = DomainCatalog.Current().GetDomainsById();

    if (domainEntries.TryGetValue(DomainKey, out var testingValueDomainEntry))
    {
     return testingValueDomainEntry;
    }

    throw new InvalidOperationException("Could not find TestingValueDomainEntry in DomainEntryCollectionHolder DomainEntries");
   }
  }

  public int DomainKey
  {
   get { return fDomainKey; }
   set { SetPropertyValue("DomainKey", ref fDomainKey, value); }
  }

  [Size(2048)]
  public string Description
  {
   get { return fDescription; }
   set { SetPropertyValue("Description", ref fDescription, value); }
  }
 }
}
