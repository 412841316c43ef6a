/// <summary>
/// An option with a display text, a description and a value.
/// </summary>
public struct SelectOption
{
	/// <summary>
	/// Text shown for the option in a selection list.
	/// </summary>
	public string Display { get; set; }

	public string Description { get; set; }

	public object Value { get; set; }
}
