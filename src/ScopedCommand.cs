/*
 * Binds the inherited migration operations to one database connection, which the constructor opens
 * if it is not open already. OnBeforeExecute and OnAfterExecute bracket the work. GetStartTicks
 * wraps RunMigration between them, while Take and Reset split the bracket, so a caller that takes
 * the connection must call Reset afterwards. Version reads and history writes use the same
 * connection.
 */
using System;
using System.Data;
using System.Data.Common;

internal abstract class ScopedCommand : MigrationBase2 {
   
   private readonly System.Data.Common.DbConnection connection;
   
   protected abstract void OnBeforeExecute();
   
   protected abstract void OnAfterExecute();
   
   /// <summary>
   /// Defaults to 600 seconds, which is ten minutes.
   /// </summary>
   private System.TimeSpan timeout = System.TimeSpan.FromSeconds(600d);
   
   public ScopedCommand(System.Data.Common.DbConnection DatabaseConnection) {
      this.connection = DatabaseConnection;
      // Any state other than Open leads to Open(), so construction fails if the connection cannot
      // be opened.
      if (this.GetConnection().State != System.Data.ConnectionState.Open) {
         this.GetConnection().Open();
      }
   }
   
   protected System.Data.Common.DbConnection GetConnection() {
      return this.connection;
   }
   
   public System.TimeSpan GetTimeout() {
      return this.timeout;
   }
   
   public void SetTimeout(System.TimeSpan value) {
      this.timeout = value;
   }
   
   public override long GetStartTicks() {
      long returnValue = default(long);
      try {
         this.OnBeforeExecute();
         returnValue = this.RunMigration(this.GetConnection(), null);
      }
      finally {
         // Runs even when OnBeforeExecute or RunMigration throws, since both calls are inside the
         // try.
         this.OnAfterExecute();
      }
      return returnValue;
   }
   
   public override System.Data.Common.DbConnection Take() {
      this.OnBeforeExecute();
      return this.GetConnection();
   }
   
   public override void Reset() {
      this.OnAfterExecute();
   }
   
   public override long GetEndTicks() {
      return this.GetSchemaVersion(this.GetConnection(), null);
   }
   
   public override void Record(long version, long previousVersion, string direction) {
      this.InsertHistory(version, previousVersion, direction, this.GetConnection(), null);
   }
}
