using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace Views
{
    /// <summary>
    /// The start-up suggestions the main window gathers (Main.OnLoaded). No XAML of the program
    /// lays it out: each suggestion is a button with its title (its description as tooltip), and a
    /// click runs the suggestion's step with this window as owner.
    /// </summary>
    [ViewName("Suggestions")]
    public sealed class SuggestionsWindow : DXWindow
    {
        private readonly ResultList<SuggestionItem> suggestions = new ResultList<SuggestionItem>();
        private readonly StackPanel panel = new StackPanel();

        public SuggestionsWindow()
        {
            Content = panel;
            Loaded += (sender, e) => ShowSuggestions();
        }

        public ResultList<SuggestionItem> Suggestions
        {
            get { return suggestions; }
        }

        private void ShowSuggestions()
        {
            panel.Children.Clear();
            foreach (SuggestionItem suggestion in suggestions)
            {
                Button button = new Button { Content = suggestion.Title, ToolTip = suggestion.Description };
                button.Click += (sender, e) => suggestion.Action(this);
                panel.Children.Add(button);
            }
        }
    }
}
