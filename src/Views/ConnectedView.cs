/*
 * User control derived from ObservableViewBase whose only behaviour is loading its XAML once. The
 * constructor calls InitializeComponent, which sets contentLoaded before LoadComponent so a second
 * call returns early. Connect marks the content loaded whatever the connection id, because no
 * named fields or handlers are wired.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;

namespace Views
{
    public sealed class ConnectedView : ObservableViewBase,
        IComponentConnector
    {
        private bool contentLoaded;

        public ConnectedView()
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
                new Uri(ResourceStrings.Lookup(-467590398), UriKind.Relative);
            global::System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [DebuggerNonUserCode,
         System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")
        ]
        internal Delegate CreateHandlerDelegate(Type delegateType, string handler)
        {
            // Resolves the handler by method name on this instance; an unknown name makes
            // CreateDelegate throw.
            return Delegate.CreateDelegate(delegateType, this, handler);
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
