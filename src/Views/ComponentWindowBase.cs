/*
 * Abstract WPF window base that loads its XAML markup once, from its constructor, and exposes the
 * window's Dispatcher and a Refresh action through IView. InitializeComponent checks contentLoaded
 * so that repeated calls do nothing. Connect is called back while the markup loads, and it only
 * marks the content as loaded because no named elements are wired here.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;

namespace Views
{
    public abstract class ComponentWindowBase : TradingDialogs, IPayoutEditorHost, IReferenceDataListener, IView,
        IComponentConnector
    {
        /// <summary>
        /// Set by InitializeComponent before loading starts, and by Connect; once true, later
        /// InitializeComponent calls return at once.
        /// </summary>
        private bool contentLoaded;

        #region Constructor

        protected ComponentWindowBase()
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// InitializeComponent
        /// </summary>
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
                new Uri(ResourceStrings.Lookup(-467545298), UriKind.Relative);
            global::System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [DebuggerNonUserCode,
         System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")
        ]
        internal Delegate CreateHandlerDelegate(Type delegateType, string handler)
        {
            // Binds the handler method, looked up by name, to this instance;
            // Delegate.CreateDelegate throws if no matching method exists.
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

        Dispatcher IView.Dispatcher
        {
            get { return Dispatcher; }
        }

        /// <summary>
        /// Refresh through IView closes the window; it does not redraw it.
        /// </summary>
        void IView.Refresh()
        {
            Close();
        }
    }
}
