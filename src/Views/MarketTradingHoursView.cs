/*
 * User control with two dependency properties: a list of market trading hours templates and the
 * selected template. It loads its XAML once, from the constructor. The selection property binds
 * two-way by default, so a binding on it pushes the user's choice back to the source without an
 * explicit Mode. The list property uses default metadata and binds one-way unless the binding says
 * otherwise. Connect has no named elements to wire and only marks the content loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;
using PortfolioManager.DatabaseModel;

namespace Views
{
    public sealed class MarketTradingHoursView : ObservableViewBase,
        IComponentConnector
    {
        /// <summary>
        /// Markup that sets this property goes through the registered name, so that name has to
        /// match the one used in XAML.
        /// </summary>
        public static readonly DependencyProperty MarketTradingHoursTemplateObjectsProperty =
            DependencyProperty.Register(ResourceStrings.Lookup(-467588347),
                typeof(IEnumerable<MarketTradingHoursTemplateObject>),
                typeof(MarketTradingHoursView));

        /// <summary>
        /// The default value null means no template is selected until a value or binding supplies
        /// one.
        /// </summary>
        public static readonly DependencyProperty SelectedMarketTradingHoursTemplateObjectProperty =
            DependencyProperty.Register(ResourceStrings.Lookup(-467588291), typeof(MarketTradingHoursTemplateObject),
                typeof(MarketTradingHoursView),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private bool contentLoaded;

        public MarketTradingHoursView()
        {
            InitializeComponent();
        }

        public IEnumerable<MarketTradingHoursTemplateObject> MarketTradingHoursTemplateObjects
        {
            get
            {
                // GetValue returns null when nothing has been set, and the cast passes that null
                // through.
                return (IEnumerable<MarketTradingHoursTemplateObject>) GetValue(
                    MarketTradingHoursTemplateObjectsProperty);
            }
            set { SetValue(MarketTradingHoursTemplateObjectsProperty, value); }
        }

        public MarketTradingHoursTemplateObject SelectedMarketTradingHoursTemplateObject
        {
            get
            {
                return (MarketTradingHoursTemplateObject) GetValue(
                    SelectedMarketTradingHoursTemplateObjectProperty);
            }
            set { SetValue(SelectedMarketTradingHoursTemplateObjectProperty, value); }
        }

        [DebuggerNonUserCode,
         System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")
        ]
        public void InitializeComponent()
        {
            if (contentLoaded)
            {
                return;
            }
            contentLoaded = true;
            var resourceLocater =
                new Uri(ResourceStrings.Lookup(-467588884), UriKind.Relative);
            global::System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [DebuggerNonUserCode,
         System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0"),
         EditorBrowsable(EditorBrowsableState.Never)
        ]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            contentLoaded = true;
        }
    }
}
