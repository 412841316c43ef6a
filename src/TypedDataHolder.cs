/// <summary>
/// Unboxes a long stored in the exception's Data under a resource-named key.
/// </summary>
internal sealed class TypedDataHolder : NoTypesFoundException
{
	public long GetLongData()
	{
		return (long)base.Data[ResourceStrings.Lookup(-467648460)];
	}
}
