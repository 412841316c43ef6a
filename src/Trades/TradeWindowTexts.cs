namespace PortfolioManager.Properties
{
    /// <summary>
    /// Texts of the trade windows' cancel question (OpenShareTradeWindow), each its own name as a
    /// marker (the program's texts are not in its sources).
    /// </summary>
    internal static partial class Resources
    {
        public static string OpenShareTradeWindow_CancelButton_OnClick_Do_you_really_want_to_Cancel_this_window_ => nameof(OpenShareTradeWindow_CancelButton_OnClick_Do_you_really_want_to_Cancel_this_window_);

        public static string OpenShareTradeWindow_CancelButton_OnClick_Cancel_Window_ => nameof(OpenShareTradeWindow_CancelButton_OnClick_Cancel_Window_);
    }
}

namespace PortfolioManager.Localization.UI.Resources
{
    /// <summary>
    /// Texts of the close forex trade window's cancel question, as markers made of their keys.
    /// </summary>
    internal static class Strings
    {
        public static string kCloseWindowQuestion => nameof(kCloseWindowQuestion);

        public static string kDiscardChanges => nameof(kDiscardChanges);
    }
}

namespace Views
{
    /// <summary>
    /// Texts of the close futures trade window's discard question, as markers made of their keys.
    /// </summary>
    internal static class TextResource
    {
        public static string DisacardChangesText => nameof(DisacardChangesText);

        public static string DisacardChangesCaption => nameof(DisacardChangesCaption);
    }

    /// <summary>
    /// Texts shared by the trade choosers (SelectInstrumentType), as markers made of their keys.
    /// </summary>
    internal static class CommonStrings
    {
        public static string ThisInstrumentTypeIsNotSupported => nameof(ThisInstrumentTypeIsNotSupported);
    }
}

/// <summary>
/// Texts of TradeWindowHelper's unknown-trade-type error, as markers made of their keys.
/// </summary>
internal static class Captions
{
    internal static class General
    {
        public static string InvalidAssetCategory => nameof(InvalidAssetCategory);
    }
}
