/// <summary>
/// Cuts a log string to an estimated number of display rows and appends a scroll hint when it does
/// not fit. A character is taken as half of heightPadding wide, and the row limit is max over
/// heightPadding, less five. Newlines and full rows each add a row, while other control characters
/// are not counted.
/// </summary>
internal sealed class TextFitter
{
    public static string TruncateToFit(double max, double width, double heightPadding, string log)
    {
        var MaxCount = heightPadding / 2;
        var CharecterMaxCount = (int)(width / MaxCount);
        // Example: width 200, heightPadding 20 and max 300 give 20 characters per row and 15 − 5 =
        // 10 rows. The cut comes when row 10 starts, keeping the text before the current
        // character.
        var MaxRowsMaxCount = (int)(max / heightPadding) - 5;

        var Row = 1;
        var CharecterCount = 0;

        for (int i = 0; i < log.Length; i++)
        {
            var character = log[i];
            if (character == '\n')
            {
                Row++;
            }
            else if (!char.IsControl(character))
            {
                CharecterCount++;
                if (CharecterCount > CharecterMaxCount)
                {
                    Row++;
                    CharecterCount = 0;
                }
            }

            if (Row >= MaxRowsMaxCount)
            {
                return log.Substring(0, i) +
                       "  [...] <Scroll Right to see more>                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                                 ";
            }
        }

        return log;
    }
}
