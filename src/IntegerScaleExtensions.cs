/// <summary>
/// Runs an action a given number of times, with no calls for zero or a negative count, and scales
/// an int by a thousand, a million or a billion.
/// </summary>
public static class IntegerScaleExtensions
{
	public static void RepeatAction(this int times, System.Action action)
	{
		for (var i = 0; i < times; i++)
		{
			action.Invoke();
		}
	}

	public static int ToBillion(this int @this)
	{
		return @this * 1000000000;
	}

	public static int ToMillion(this int @this)
	{
		return @this * 1000000;
	}

	public static int ToThousand(this int @this)
	{
		return @this * 1000;
	}
}
