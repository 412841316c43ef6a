/*
 * User control derived from ObservableViewBase that only loads its XAML. InitializeComponent does
 * its work once per instance because contentLoaded is set before LoadComponent, and Connect wires
 * no elements.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;

namespace Views
{
    public sealed class SecondConnectedView : ObservableViewBase,
        IComponentConnector
    {
        private bool contentLoaded;

        public SecondConnectedView()
        {
            InitializeComponent();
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
                new Uri(ResourceStrings.Lookup(-467597690), UriKind.Relative);
            global::System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [DebuggerNonUserCode,
         System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0"),
         EditorBrowsable(EditorBrowsableState.Never)
        ]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            // Every connection id only sets the loaded flag, since there are no named fields to
            // assign.
            contentLoaded = true;
        }
    }
}
