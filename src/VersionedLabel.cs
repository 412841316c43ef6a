/// <summary>
/// Holds two texts and a version number. Only the constructor sets them, through private setters,
/// so an instance never changes afterward. The texts are read through methods and the version
/// through a property.
/// </summary>
public sealed class VersionedLabel
{
	private string primaryText;

	private string secondaryText;

	private int version;

	public VersionedLabel(string required, string memberType, int applicationVersion)
	{
		SetPrimaryText(required);
		SetSecondaryText(memberType);
		Version = applicationVersion;
	}

	public string GetPrimaryText()
	{
		return primaryText;
	}

	private void SetPrimaryText(string primaryText)
	{
		this.primaryText = primaryText;
	}

	public string GetSecondaryText()
	{
		return secondaryText;
	}

	private void SetSecondaryText(string secondaryText)
	{
		this.secondaryText = secondaryText;
	}

	public int Version
	{
		get
		{
			return version;
		}
		private set
		{
			version = value;
		}
	}
}
