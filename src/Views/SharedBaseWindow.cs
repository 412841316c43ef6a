using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;

namespace Views
{
    public abstract class SharedBaseWindow : TradingDialogs, IViewComponent, IReferenceDataListener, IView, IComponentConnector
    {
        #region Constructors

        protected SharedBaseWindow()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Fields

        private bool contentLoaded;

        #endregion Fields

        #region Methods

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (contentLoaded)
            {
                return;
            }
            contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Portfolio Manager;component/shared/basewindow.xaml", System.UriKind.Relative);

            #line 1 "..\..\..\Shared\BaseWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);

            #line default
            #line hidden
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate CreateHandler(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            this.contentLoaded = true;
        }

        System.Windows.Threading.Dispatcher IView.Dispatcher => ((System.Windows.Threading.DispatcherObject)this).Dispatcher;

        void IView.Refresh()
        {
            ((System.Windows.Window)this).Close();
        }

        #endregion Methods
    }
}
