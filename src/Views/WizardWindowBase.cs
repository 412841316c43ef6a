/*
 * Abstract window base that hosts a DevExpress Wizard control. The constructor loads the XAML, and
 * Connect stores the wizard in WizardControl for connection id 1. Through IRecordCounter the
 * window reports the wizard's selected page index as its record count. Through IView it exposes
 * the window's Dispatcher and a Refresh that closes the window.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using DevExpress.Xpf.Controls;

namespace Views
{
    public abstract class WizardWindowBase : TradingDialogs, IRecordCounter, IReferenceDataListener, IView,
        IComponentConnector
    {
        
        internal Wizard WizardControl;
        private bool contentLoaded;

        #region Constructor

        protected WizardWindowBase()
        {
            InitializeComponent();
        }

        #endregion
        
        #region Public Functions

        /// <summary>
        /// Returns the zero-based selected page index, so on the third page this gives 2; it relies
        /// on Connect having assigned WizardControl during loading.
        /// </summary>
        public int GetRecordCount() { return WizardControl.SelectedIndex; }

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
                new Uri(ResourceStrings.Lookup(-467542628), UriKind.Relative);
            global::System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [DebuggerNonUserCode,
         System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")
        ]
        internal Delegate CreateHandlerDelegate(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        [DebuggerNonUserCode,
         System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0"),
         EditorBrowsable(EditorBrowsableState.Never)
        ]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            // Id 1 is the wizard control; any other id only marks the content loaded.
            if (connectionId == 1)
            {
                WizardControl = (Wizard) target;
            }
            else
            {
                contentLoaded = true;
            }
        }

        /// <summary>
        /// Hands out the window's own Dispatcher, so IView callers can queue work onto this
        /// window's UI thread.
        /// </summary>
        Dispatcher IView.Dispatcher
        {
            get { return Dispatcher; }
        }

        void IView.Refresh()
        {
            // Refresh through IView closes the window.
            Close();
        }

        #endregion
    }
}
