/// <summary>
/// Supplies thirteen kinds of display text, from title and header through to summary, each through
/// its own parameterless getter.
/// </summary>
public interface ILocalizedStrings {
    string GetTitle();
    string GetHeader();
    string GetLabel();
    string GetTooltip();
    string GetError();
    string GetMessage();
    string GetCaption();
    string GetPrefix();
    string GetSuffix();
    string GetFooter();
    string GetHint();
    string GetNote();
    string GetSummary();
}
