/*
 * Adds context help to a WPF window from an XML resource: element keys pick help items that supply
 * a tooltip and the text shown in a help bar. OnAttached runs first, reading the window's
 * UriHelpSource, filling _helpItems from the XML and subscribing to Loaded. Once the window is
 * loaded, InitializeVisualTree is queued at idle priority to scan the window's visual children;
 * wizards are rescanned the same way after each Next. On mouse-over, HandleMouseEnter reads the
 * HelpItem stored on the element and copies its help-bar data into the first HelpBarHost found in
 * the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interactivity;
using Views;


namespace PortfolioManager.UI.Behaviour
{
    public class HelpBehavior : Behavior<System.Windows.Window>
    {
        /// <summary>
        /// Filled once in OnAttached, keyed by each item's Key attribute; stays null when no help
        /// source is set, and InitializeVisualTree is then never scheduled.
        /// </summary>
        private Dictionary<string, HelpItem> _helpItems;

        public static readonly DependencyProperty UriHelpSourceProperty =
            DependencyProperty.RegisterAttached(nameof(UriHelpSourceProperty), typeof (Uri), typeof (HelpBehavior));

        public static readonly DependencyProperty HelpItemKeyProperty =
            DependencyProperty.RegisterAttached(nameof(HelpItemKeyProperty), typeof (string), typeof (HelpBehavior));

        private static readonly DependencyProperty HelpItemProperty =
            DependencyProperty.RegisterAttached(nameof(HelpItemProperty), typeof(HelpItem), typeof(HelpBehavior));


        protected override void OnAttached()
        {
            var helpSource = GetUriHelpSource(AssociatedObject);

            if (helpSource == null)
            {
                return;
            }

            // Only a resource reported as "text/xml" is parsed; any other content type throws
            // below.
            var resourceStreamInfo = Application.GetResourceStream(helpSource);

            if (resourceStreamInfo.ContentType == @"text/xml")
            {
                _helpItems = new Dictionary<string, HelpItem>();

                var helpXMLDocument = new System.Xml.XmlDocument();
                helpXMLDocument.Load(resourceStreamInfo.Stream);

                // Each HelpItem element must carry a Key attribute and HelpToolTip and HelpBar
                // children, each with Title and Text; a missing one throws a
                // NullReferenceException while parsing.
                foreach (System.Xml.XmlNode node in helpXMLDocument.DocumentElement.SelectNodes("HelpItem"))
                {
                    var key = node.Attributes["Key"].Value;
                    var helpItem = new HelpItem
                    {
                        Key = key
                    };

                    var helpToolTipNode = node.SelectSingleNode("HelpToolTip");
                    helpItem.HelpToolTipData.Title = helpToolTipNode.SelectSingleNode("Title").InnerText;
                    helpItem.HelpToolTipData.HelpText = helpToolTipNode.SelectSingleNode("Text").InnerText;

                    var helpBarNode = node.SelectSingleNode("HelpBar");
                    helpItem.HelpBarData.Title = helpBarNode.SelectSingleNode("Title").InnerText;
                    helpItem.HelpBarData.HelpText = helpBarNode.SelectSingleNode("Text").InnerText;

                    // Dictionary.Add throws on a repeated key, so every Key in the XML must be
                    // unique.
                    _helpItems.Add(key, helpItem);
                }

                // Subscribed only after parsing succeeds, because the scan relies on _helpItems
                // being filled.
                AssociatedObject.Loaded += OnAssociatedObjectLoaded;
            }
            else
            {
                throw new ArgumentOutOfRangeException("Invalid resource stream info content type");
            }
        }

        private void InitializeVisualTree(FrameworkElement parent)
        {
            // ToArray takes a snapshot, so setting tooltips and attached values cannot change the
            // sequence during the loop.
            foreach (var child in parent.GetVisualChildren<FrameworkElement>().ToArray())
            {
                {
                    if (child is DevExpress.Xpf.Controls.Wizard wizard)
                    {
                        // Removing before adding keeps a single subscription when the same wizard
                        // is scanned more than once, for example again after each Next.
                        wizard.Next -= OnWizardNext;
                        wizard.Next += OnWizardNext;
                    }
                }

                var key = child.GetValue(HelpItemKeyProperty);

                if (key != null)
                {
                    var keyString = (string)key;
                    // Keys with no matching help item are skipped, leaving that element without a
                    // tooltip or mouse handler.
                    if (_helpItems.TryGetValue(keyString, out var helpItem))
                    {
                        // Stores the item on the element itself so HandleMouseEnter can read it
                        // back from the sender without another dictionary lookup.
                        SetHelpItem(child, helpItem);

                        child.ToolTip = new HelpTooltipControl
                        {
                            HelpToolTipData = helpItem.HelpToolTipData
                        };

                        child.MouseEnter -= HandleMouseEnter;
                        child.MouseEnter += HandleMouseEnter;
                    }
                }
            }
        }


        private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            // ApplicationIdle delays the scan until the dispatcher has finished higher-priority
            // work such as layout, so the visual children are in place.
            AssociatedObject.Dispatcher.BeginInvoke((Action<FrameworkElement>)InitializeVisualTree, System.Windows.Threading.DispatcherPriority.ApplicationIdle, AssociatedObject);
        }

        private void OnWizardNext(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Rescans only the wizard that raised Next, passed as the root, once the dispatcher is
            // idle.
            AssociatedObject.Dispatcher.BeginInvoke((Action<FrameworkElement>)InitializeVisualTree, System.Windows.Threading.DispatcherPriority.ApplicationIdle, sender);
        }

        private void HandleMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var helpItem = GetHelpItem((DependencyObject)sender);

            // Populate the help text in the Help bar.
            var helpBarHosts = AssociatedObject.GetVisualChildren<HelpBarHost>().ToList();

            if (helpBarHosts.Any())
            {
                // Only the first host is updated; when the window has no HelpBarHost, nothing
                // happens.
                helpBarHosts.First().HelpBarData = helpItem.HelpBarData;
            }
        }

        #region Property UriHelpSource

        public static void SetUriHelpSource(DependencyObject obj, Uri value)
        {
            obj.SetValue(UriHelpSourceProperty, value);
        }

        public static Uri GetUriHelpSource(DependencyObject obj)
        {
            return (Uri)obj.GetValue(UriHelpSourceProperty);
        }

        #endregion

        #region Property HelpItem

        private static void SetHelpItem(DependencyObject obj, HelpItem value)
        {
            obj.SetValue(HelpItemProperty, value);
        }

        private static HelpItem GetHelpItem(DependencyObject obj)
        {
            return (HelpItem)obj.GetValue(HelpItemProperty);
        }

        #endregion

        #region Property HelpItemKey

        public static void SetHelpItemKey(DependencyObject obj, string value)
        {
            obj.SetValue(HelpItemKeyProperty, value);
        }

        public static string GetHelpItemKey(DependencyObject obj)
        {
            return (string)obj.GetValue(HelpItemKeyProperty);
        }

        #endregion
    }

    /// <summary>
    /// Both data objects are created in the constructor and cannot be replaced, so the XML loader
    /// fills in their Title and HelpText rather than assigning new objects.
    /// </summary>
    public class HelpItem
    {
        public HelpItem()
        {
            HelpBarData = new CommandHelpInfo();
            HelpToolTipData = new HelpInfo();
        }

        public string Key { get; set; }

        public CommandHelpInfo HelpBarData { get; }

        public HelpInfo HelpToolTipData { get; }
    }
}
