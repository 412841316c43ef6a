/*
 * Hyperlink that passes its target's absolute URI to Process.Start and marks the navigation
 * request handled, so the containing frame does not navigate itself.
 */
using System;
using System.Diagnostics;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace Views
{
    public sealed class ExternalLink : Hyperlink
    {
        public ExternalLink()
        {
            RequestNavigate += OnRequestNavigate;
        }

        private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
