/// <summary>
/// Texts of the transaction import wizard's messages and prompts, as their names read.
/// </summary>
public static class StringLiteral
{
    public const string Csv_Implementation_Failure = "The CSV source failed";
    public const string Enter_A_Name = "Enter a name";
    public const string Import_Error = "Import error";
    public const string Loading___ = "Loading...";
    public const string New_Csv_Data_Template = "New CSV data template";
    public const string Open_Position_Does_Not_Contain_Enough_Quantity = "The open position does not contain enough quantity";
    public const string Select_A_CSV_Source = "Select a CSV source";
    public const string Selected_Close_Trade_And_Selected_Open_Position_Mismatch = "The selected close trade and the selected open position do not match";
    public const string Tag_New_Price = "Tag new price";
    public const string The_Selected_File_Is_Invalid = "The selected file is invalid";
    public const string The_Text_Is_Not_A_Valid_Quantity_ = "The text is not a valid quantity.";
    public const string Trades_Do_Not_Require_To_Be_Mapped = "The trades do not need to be mapped";
    public const string Trades_Validation_Error_Unable_To_Proceed = "The trades have validation errors; unable to proceed";
    public const string Wizard_Trades_Validation_Error = "The trades have validation errors";
}
