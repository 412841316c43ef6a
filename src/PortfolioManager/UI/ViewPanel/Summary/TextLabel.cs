/*
 * Pairs a display text with a description, both fixed in the constructor and exposed read-only
 * through ITextLabel and IDescribable.
 */
namespace PortfolioManager.UI.ViewPanel.Summary
{
    public class TextLabel : ITextLabel, IDescribable
    {
        private readonly string text;
        private readonly string description;

        public TextLabel(string text, string description)
        {
            this.text = text;
            this.description = description;
        }

        public string Text => text;
        public string Description => description;
    }
}
