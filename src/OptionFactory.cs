/// <summary>
/// Converts Optional values between a base type and a subtype, and wraps plain values with Some. A
/// value that is present is rewrapped. In DowncastOption it is cast to the subtype, so a wrong
/// runtime type throws InvalidCastException. When no value is present, the shared OptionFactory
/// instance is explicitly converted to the target Optional type.
/// </summary>
public sealed class OptionFactory
{
	private static readonly OptionFactory sharedInstance = new OptionFactory();

	public static OptionFactory GetSharedInstance()
	{
		return OptionFactory.sharedInstance;
	}

	public static Optional<BaseClassT> UpcastOption<BaseClassT, SubClassT>(Optional<SubClassT> option) where SubClassT : BaseClassT
	{
		if (option.HasValue())
			return new Optional<BaseClassT>(option.Value);
		return (Optional<BaseClassT>) OptionFactory.GetSharedInstance();
	}

	public static Optional<SubClassT> DowncastOption<BaseClassT, SubClassT>(Optional<BaseClassT> option) where SubClassT : BaseClassT
	{
		if (option.HasValue())
			return new Optional<SubClassT>((SubClassT) option.Value);
		return (Optional<SubClassT>) OptionFactory.GetSharedInstance();
	}

	public static Optional<T> Some<T>(T value)
	{
		return new Optional<T>(value);
	}
}
