/// <summary>
/// Shared defaults: an undefined sort order and a title from the resource table.
/// </summary>
internal static class StoreDefaults
{
	public static readonly FormulaValue DefaultSortOrder = FormulaValue.Undefined;

	public static readonly string DefaultTitle = ResourceStrings.Lookup(-467444923);
}
