/// <summary>
/// Immutable pair: Name returns the constructor's key argument and Value its value argument.
/// </summary>
public sealed class NameValuePair
{
	private readonly string name;

	private readonly string value;

	public NameValuePair(string key, string value)
	{
		name = key;
		this.value = value;
	}

	public string Name
	{
		get
		{
			return name;
		}
	}

	public string Value
	{
		get
		{
			return value;
		}
	}
}
