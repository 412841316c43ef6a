/*
 * Read-only formula limits: the maximum number of statements and the maximum recursion depth.
 */
namespace PortfolioManager.AppSetting
{
    public interface IReadOnlyDeveloperFormulaSettings
    {
        int MaxStatements { get; }
        int MaxRecursionDepth { get; }
    }
}
