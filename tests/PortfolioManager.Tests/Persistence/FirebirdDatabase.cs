using System;
using System.IO;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Tests.Persistence
{
    /// <summary>
    /// An embedded Firebird database file in a temporary folder, opened as the program opens its own
    /// (FirebirdConnectionConfig: ServerType Embedded), with the program's persistent classes in the
    /// dictionary as DatabaseSetup collects them.
    /// </summary>
    public sealed class FirebirdDatabase : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "pm-xpo-" + Guid.NewGuid().ToString("N"));

        public FirebirdDatabase(params Type[] extraClasses)
        {
            Directory.CreateDirectory(folder);
            var connectionString = "ServerType=1;ClientLibrary=libfbclient.so.2;User=SYSDBA;Password=;Dialect=3;Charset=UTF8;Database="
                                   + Path.Combine(folder, "PORTFOLIO_MANAGER.FDB");
            var dictionary = new ReflectionDictionary();
            dictionary.CollectClassInfos(typeof(LightModelObjectBase).Assembly);
            dictionary.CollectClassInfos(extraClasses);
            DataLayer = new SimpleDataLayer(dictionary, XpoDefault.GetConnectionProvider(connectionString, AutoCreateOption.DatabaseAndSchema));
            using (var unitOfWork = new UnitOfWork(DataLayer))
            {
                unitOfWork.UpdateSchema();
            }
        }

        public IDataLayer DataLayer { get; }

        public UnitOfWork NewUnitOfWork() => new UnitOfWork(DataLayer);

        public void Dispose()
        {
            DataLayer.Dispose();
            try
            {
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
