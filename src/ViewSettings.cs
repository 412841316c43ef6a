/// <summary>
/// Single shared instance of layout values; setters change it for every caller of Default and do no
/// range checks.
/// </summary>
internal sealed class ViewSettings
{
	private static readonly ViewSettings myInstance = new ViewSettings();

	/// <summary>
	/// Starts at 255, the top of a byte range.
	/// </summary>
	private int myOpacity = 255;
	private int myPadding = 12;
	private int myWidth = 96;
	private int myMargin = 10;
	private int mySpacing = 4;

	public int GetOpacity() { return myOpacity; }
	public int GetPadding() { return myPadding; }
	public int GetWidth() { return myWidth; }
	public int GetMargin() { return myMargin; }
	public int GetSpacing() { return mySpacing; }

	public void SetOpacity(int Opacity) { myOpacity = Opacity; }
	public void SetPadding(int Padding) { myPadding = Padding; }
	public void SetWidth(int Width) { myWidth = Width; }
	public void SetMargin(int Margin) { myMargin = Margin; }
	public void SetSpacing(int Spacing) { mySpacing = Spacing; }
	/// <summary>
	/// Returns the same instance every time, never a copy.
	/// </summary>
	public static ViewSettings Default()
	{
		return myInstance;
	}

}
