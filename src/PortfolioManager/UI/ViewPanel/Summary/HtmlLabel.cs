namespace PortfolioManager.UI.ViewPanel.Summary
{
    /// <summary>
    /// Represents a label that holds Html text.
    /// </summary>
    public class HtmlLabel : IHtmlContent, IDescribable
    {
        /// <summary>
        /// The Html text.
        /// </summary>
        private readonly string html;
        /// <summary>
        /// A description of the HtmlLabel.
        /// </summary>
        private readonly string description;

        /// <summary>
        /// Initializes this HtmlLabel with its Html text.
        /// </summary>
        /// <param name="html"> The Html text. </param>
        /// <param name="description"> A description of the HtmlLabel. </param>
        public HtmlLabel(string html, string description)
        {
            // The Html string is stored as given, with no checks, so a null or empty value reaches
            // the view unchanged.
            this.html = html;
            // The description is kept next to the content so a caller can describe the label
            // without reading its Html.
            this.description = description;
        }

        /// <summary>
        /// The Html text.
        /// </summary>
        public string Html => html;

        /// <summary>
        /// A description of the HtmlLabel.
        /// </summary>
        public string Description => description;
    }
}
