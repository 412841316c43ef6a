/*
 * Domain entry that takes its DomainName from a parent entry and adds its own qualifier, putting
 * both into a looked-up format string to build FullDomainName.
 */
using PortfolioManager.Formula.Parameter;

public sealed class NestedDomainEntry : PortfolioManager.Formula.Parameter.DomainEntryBase
{
	private readonly PortfolioManager.Formula.Parameter.BaseDomainEntry parentEntry;

	private readonly string qualifier;

	/// <summary>
	/// Read from the parent on each access, so it follows the parent rather than keeping its own
	/// copy.
	/// </summary>
	public override string DomainName => this.GetParentEntry().DomainName;

	public override string FullDomainName => string.Format(ResourceStrings.Lookup(-467533667), this.DomainName, this.GetQualifier());

	public NestedDomainEntry(int id, BaseDomainEntry parentEntry, string qualifier)
		: base(id)
	{
		this.parentEntry = parentEntry;
		this.qualifier = qualifier;
	}

	public BaseDomainEntry GetParentEntry()
	{
		return parentEntry;
	}

	public string GetQualifier()
	{
		return qualifier;
	}
}
