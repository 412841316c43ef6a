/*
 * Base class for database migrations run through IMigrationRunner. RunMigration stores the
 * connection and diagnostics sink from the client context, then calls the subclass's MigrateUp or
 * MigrateDown for the requested direction. By default that step runs inside a serializable
 * transaction, committed on success and rolled back on any exception; subclasses can turn this off
 * by overriding ShouldUseTransaction. ExecuteSql and CreateCommand give subclasses commands bound
 * to the stored connection and the current transaction. They throw InvalidOperationException until
 * RunMigration has stored what they need.
 */
using System;
using System.Data;
using System.Data.Common;

public abstract class MigrationBase : IMigrationRunner<System.Data.Common.DbConnection> {
   
   private System.Data.Common.DbConnection connection;
   
   private IDiagnosticsSink context;
   
   private System.Data.Common.DbTransaction transaction;
   
   protected abstract void MigrateUp();
   
   protected abstract void MigrateDown();
   
   private readonly bool useTransaction = true;

   protected MigrationBase()
      {}
   
   protected virtual bool ShouldUseTransaction() {
      return this.useTransaction;
   }
   
   protected System.Data.Common.DbConnection GetConnection() {
      return this.connection;
   }
   
   private void SetConnection(System.Data.Common.DbConnection DatabaseConnection) {
      this.connection = DatabaseConnection;
   }
   
   protected IDiagnosticsSink GetContext() {
      return this.context;
   }
   
   private void SetContext(IDiagnosticsSink context) {
      this.context = context;
   }
   
   protected System.Data.Common.DbTransaction GetTransaction() {
      return this.transaction;
   }
   
   private void SetTransaction(System.Data.Common.DbTransaction DbTransaction) {
      this.transaction = DbTransaction;
   }
   
   /// <summary>
   /// Needs the diagnostics sink, which receives the command text through WriteError before
   /// execution. The command is disposed as soon as ExecuteNonQuery returns.
   /// </summary>
   protected virtual void ExecuteSql(string CommandText, System.Nullable<int> CommandTimeout) {
      if (this.GetContext() == null) {
         throw new System.InvalidOperationException(ResourceStrings.Lookup(-467647550));
      }
      this.GetContext().WriteError(CommandText);
      using (System.Data.Common.DbCommand DbCommand = this.CreateCommand(CommandText, CommandTimeout)) {
         DbCommand.ExecuteNonQuery();
      }
   }
   
   /// <summary>
   /// Throws until a connection is stored; a null timeout leaves the provider's default
   /// CommandTimeout unchanged.
   /// </summary>
   protected virtual System.Data.Common.DbCommand CreateCommand(string CommandText, System.Nullable<int> CommandTimeout) {
      if (this.GetConnection() == null) {
         throw new System.InvalidOperationException(ResourceStrings.Lookup(-467647677));
      }
      System.Data.Common.DbCommand DbCommand = this.GetConnection().CreateCommand();
      DbCommand.CommandText = CommandText;
      // Outside a transactional run this is null, so the command runs without a transaction.
      DbCommand.Transaction = this.GetTransaction();
      if (CommandTimeout.HasValue) {
         DbCommand.CommandTimeout = CommandTimeout.Value;
      }
      return DbCommand;
   }

   void IMigrationRunner<System.Data.Common.DbConnection>.RunMigration(ClientContext<System.Data.Common.DbConnection> MigrationContext) {
      System.Data.Common.DbTransaction DbTransaction = default(System.Data.Common.DbTransaction
         );
      this.SetConnection(MigrationContext.GetPrimary());
      this.SetContext(MigrationContext.GetSecondary());
      if (this.ShouldUseTransaction()) {
         System.Data.Common.DbTransaction _Transaction =
            MigrationContext.GetPrimary().BeginTransaction(System.Data.IsolationLevel.Serializable)
         ;
         DbTransaction = _Transaction;
         this.SetTransaction(_Transaction);
         using (DbTransaction) {
            try {
               if (MigrationContext.GetOptional() == MigrationDirection.Up) {
                  this.MigrateUp();
               }
               else {
                  this.MigrateDown();
               }
               // Commit sits inside the try, so a failed commit also triggers the rollback below;
               // return skips the non-transactional path.
               this.GetTransaction().Commit();
               return;
            }
            catch {
               // The exception is rethrown unchanged after the rollback.
               this.GetTransaction()?.Rollback();
               throw;
            }
            finally {
               // Clearing the stored transaction keeps commands created after this run from being
               // bound to the disposed transaction.
               this.SetTransaction(null);
            }
         }
      }
      // With transactions turned off, nothing here undoes work done before an exception; the
      // exception propagates directly.
      if (MigrationContext.GetOptional() == MigrationDirection.Up) {
         this.MigrateUp();
      }
      else {
         this.MigrateDown();
      }
   }
}
