/// <summary>
/// Runs a migration against a client context of the type parameter.
/// </summary>
internal interface IMigrationRunner<T0> {
    void RunMigration(ClientContext<T0> connection);
}
