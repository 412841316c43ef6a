using System;
using System.Windows;

namespace Views
{
    /// <summary>
    /// One start-up suggestion of the main window (Main.OnLoaded): its title, its description and
    /// the step that carries it out, given the suggestions window as owner.
    /// </summary>
    public sealed class SuggestionItem
    {
        public SuggestionItem(string title, string description, Action<Window> action)
        {
            Title = title;
            Description = description;
            Action = action;
        }

        public string Title { get; }

        public string Description { get; }

        public Action<Window> Action { get; }
    }
}
