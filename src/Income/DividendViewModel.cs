/// <summary>
/// The empty second part of a grid's loaded data: grids of dividends, trust distributions,
/// accounts, trade groups and expenses carry no lookup beside their rows, so every load hands on
/// this one shared value.
/// </summary>
public sealed class DividendViewModel
{
    private static readonly DividendViewModel Empty = new DividendViewModel();

    private DividendViewModel()
    {
    }

    public static DividendViewModel Create() => Empty;

    public static DividendViewModel CreateConverter() => Empty;

    public static DividendViewModel CreateDefault() => Empty;

    public static DividendViewModel CreateEmpty() => Empty;

    public static DividendViewModel GetConverter() => Empty;

    public static DividendViewModel GetDefault() => Empty;

    public static DividendViewModel GetInstance() => Empty;

    public static DividendViewModel GetPrototype() => Empty;
}
