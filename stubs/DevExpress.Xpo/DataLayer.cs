// Stands in for the DevExpress XPO data layer: IDataLayer, SimpleDataLayer, ThreadSafeDataLayer, XpoDefault
// (DevExpress.Xpo), IDataStore and AutoCreateOption (DevExpress.Xpo.DB), ConnectionStringParser
// (DevExpress.Xpo.DB.Helpers) and the exceptions of DevExpress.Xpo.DB.Exceptions.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Helpers;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo.DB
{
    public enum AutoCreateOption
    {
        DatabaseAndSchema,
        SchemaOnly,
        None,
        SchemaAlreadyExists,
        DatabaseOnly
    }

    /// <summary>The storage behind a data layer.</summary>
    public interface IDataStore
    {
        AutoCreateOption AutoCreateOption { get; }
    }
}

namespace DevExpress.Xpo.DB.Exceptions
{
    /// <summary>Thrown on commit when a row was changed or deleted by another session since it was read.</summary>
    public class LockingException : Exception
    {
        public LockingException()
            : base("Cannot persist the object. It was modified or deleted (purged) by another application.")
        {
        }
    }

    /// <summary>Thrown when a table is missing and the data store may not create it.</summary>
    public class SchemaCorrectionNeededException : Exception
    {
        public SchemaCorrectionNeededException(string tableName)
            : base($"The table '{tableName}' is missing and AutoCreateOption does not allow creating it.")
        {
        }
    }
}

namespace DevExpress.Xpo.DB.Helpers
{
    /// <summary>Reads and edits the name=value parts of a connection string.</summary>
    public class ConnectionStringParser
    {
        private readonly List<KeyValuePair<string, string>> parts = new List<KeyValuePair<string, string>>();

        public ConnectionStringParser(string connectionString)
        {
            foreach (var part in (connectionString ?? string.Empty).Split(';'))
            {
                if (string.IsNullOrWhiteSpace(part))
                {
                    continue;
                }
                int equals = part.IndexOf('=');
                parts.Add(equals < 0
                    ? new KeyValuePair<string, string>(part.Trim(), string.Empty)
                    : new KeyValuePair<string, string>(part.Substring(0, equals).Trim(), part.Substring(equals + 1).Trim()));
            }
        }

        public string GetPartByName(string partName)
        {
            return parts.FirstOrDefault(p => string.Equals(p.Key, partName, StringComparison.OrdinalIgnoreCase)).Value ?? string.Empty;
        }

        public void UpdatePartByName(string partName, string partValue)
        {
            int index = parts.FindIndex(p => string.Equals(p.Key, partName, StringComparison.OrdinalIgnoreCase));
            var pair = new KeyValuePair<string, string>(partName, partValue);
            if (index < 0)
            {
                parts.Add(pair);
            }
            else
            {
                parts[index] = pair;
            }
        }

        public void RemovePartByName(string partName)
        {
            parts.RemoveAll(p => string.Equals(p.Key, partName, StringComparison.OrdinalIgnoreCase));
        }

        public string GetConnectionString()
        {
            return string.Join(";", parts.Select(p => p.Key + "=" + p.Value));
        }
    }
}

namespace DevExpress.Xpo.Helpers
{
    /// <summary>Names the provider part of XPO connection strings ("XpoProvider=...").</summary>
    public static class DataStoreBase
    {
        public const string XpoProviderTypeParameterName = "XpoProvider";
    }
}

namespace DevExpress.Xpo.Logger
{
    /// <summary>Where the data store writes the SQL it runs when set (used for diagnosis only).</summary>
    public static class LogManager
    {
        public static Action<string> Log { get; set; }
    }
}

namespace DevExpress.Xpo
{
    /// <summary>Connects sessions to a data store and a dictionary.</summary>
    public interface IDataLayer : IDisposable
    {
        XPDictionary Dictionary { get; }

        IDataStore ConnectionProvider { get; }
    }

    public abstract class BaseDataLayer : IDataLayer
    {
        protected BaseDataLayer(XPDictionary dictionary, IDataStore provider)
        {
            Dictionary = dictionary ?? throw new ArgumentNullException(nameof(dictionary));
            ConnectionProvider = provider ?? throw new ArgumentNullException(nameof(provider));
            Store = provider as FirebirdDataStore
                    ?? throw new NotSupportedException("Only data stores from XpoDefault.GetConnectionProvider are supported.");
        }

        public XPDictionary Dictionary { get; }

        public IDataStore ConnectionProvider { get; }

        internal FirebirdDataStore Store { get; }

        public virtual void Dispose()
        {
            Store.Dispose();
        }
    }

    /// <summary>A data layer for one thread at a time.</summary>
    public class SimpleDataLayer : BaseDataLayer
    {
        public SimpleDataLayer(IDataStore provider)
            : this(XpoDefault.GetDictionary(), provider)
        {
        }

        public SimpleDataLayer(XPDictionary dictionary, IDataStore provider)
            : base(dictionary, provider)
        {
        }
    }

    /// <summary>A data layer that sessions on several threads share; the store serialises its commands.</summary>
    public class ThreadSafeDataLayer : BaseDataLayer
    {
        public ThreadSafeDataLayer(IDataStore provider)
            : this(XpoDefault.GetDictionary(), provider)
        {
        }

        public ThreadSafeDataLayer(XPDictionary dictionary, IDataStore provider)
            : base(dictionary, provider)
        {
        }
    }

    /// <summary>Process-wide defaults: the data layer that parameterless sessions use, and the store factory.</summary>
    public static class XpoDefault
    {
        private static XPDictionary dictionary;
        private static Session session;

        public static IDataLayer DataLayer { get; set; }

        public static string ConnectionString { get; set; }

        public static bool DefaultCaseSensitive { get; set; }

        public static XPDictionary Dictionary
        {
            get => dictionary ??= new ReflectionDictionary();
            set => dictionary = value;
        }

        /// <summary>The session used by objects created with a null session.</summary>
        public static Session Session
        {
            get => session ??= new Session();
            set => session = value;
        }

        public static XPDictionary GetDictionary() => Dictionary;

        public static IDataLayer GetDataLayer()
        {
            if (DataLayer != null)
            {
                return DataLayer;
            }
            if (string.IsNullOrEmpty(ConnectionString))
            {
                throw new InvalidOperationException("XpoDefault.DataLayer is not set.");
            }
            return DataLayer = new SimpleDataLayer(Dictionary, GetConnectionProvider(ConnectionString, AutoCreateOption.DatabaseAndSchema));
        }

        public static IDataLayer GetDataLayer(XPDictionary dictionary)
        {
            if (DataLayer != null && DataLayer.Dictionary == dictionary)
            {
                return DataLayer;
            }
            return new SimpleDataLayer(dictionary, GetConnectionProvider(ConnectionString, AutoCreateOption.DatabaseAndSchema));
        }

        public static IDataLayer GetDataLayer(string connectionString, AutoCreateOption autoCreateOption) =>
            new SimpleDataLayer(Dictionary, GetConnectionProvider(connectionString, autoCreateOption));

        /// <summary>
        /// A Firebird data store for the connection string; an "XpoProvider=...;" part, if present, is dropped.
        /// </summary>
        public static IDataStore GetConnectionProvider(string connectionString, AutoCreateOption autoCreateOption)
        {
            var parser = new ConnectionStringParser(connectionString);
            parser.RemovePartByName(Helpers.DataStoreBase.XpoProviderTypeParameterName);
            return new FirebirdDataStore(parser.GetConnectionString(), autoCreateOption);
        }
    }
}
