/*
 * Domain entry holding a fixed name, given at construction, which serves as both its domain name
 * and its full domain name.
 */
namespace PortfolioManager.Formula.Parameter
{
  public sealed class BaseDomainEntry : DomainEntryBase
  {
    private readonly string _domainName;

    public BaseDomainEntry(int id, string domainName)
      : base(id)
    {
      this._domainName = domainName;
    }

    public override string DomainName => this._domainName;

    public override string FullDomainName => this.DomainName;
  }
}
