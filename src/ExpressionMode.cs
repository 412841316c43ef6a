/// <summary>
/// Two expression modes, Simple and Custom; Simple is zero and the default.
/// </summary>
public enum ExpressionMode
{
    Simple,
    Custom,
}
