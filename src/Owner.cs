/// <summary>
/// The kind of a node of a parsed formula tree (ComponentBase.Owner), as the parser marks it. No
/// code reads or sets a kind yet, so no kinds are listed; a node that was never marked holds the
/// default value.
/// </summary>
public enum Owner
{
}
