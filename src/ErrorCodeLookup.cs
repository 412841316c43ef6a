/// <summary>
/// Maps a code string to an unsigned number by invoking a keyed function through the delegate
/// factory and resource stream from ResourceProvider.
/// </summary>
internal sealed class ErrorCodeLookup
{
	internal static uint GetCodeValue(string code)
	{
		return checked((uint)ResourceProvider.GetDelegateFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "dEp@jeZm^1", new object[1]
		{
			code
		}));
	}
}
