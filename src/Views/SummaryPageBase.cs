using System;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Printing;
using Microsoft.Win32;

namespace Views
{
	public abstract class SummaryPageBase : TradingDialogs, IPageHost, IBindableView, IDispatcherHost, System.Windows.Markup.IComponentConnector
	{
		protected SummaryPageBase()
		{
			this.InitializeComponent();
		}

		[System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0"), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			this.contentLoaded = true;
		}

		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0"), System.Diagnostics.DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (this.contentLoaded)
			{
				return;
			}
			this.contentLoaded = true;
			System.Uri resourceLocator = new System.Uri(ResourceStrings.Lookup(-467539470), UriKind.Relative);
			System.Windows.Application.LoadComponent(this, resourceLocator);
		}

		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0"), System.Diagnostics.DebuggerNonUserCode]
		internal System.Delegate CreateSummaryBaseHandler(Type delegateType, string handler)
		{
			return System.Delegate.CreateDelegate(delegateType, this, handler);
		}

		private bool contentLoaded;

		System.Windows.Threading.Dispatcher IDispatcherHost.Dispatcher
		{
			get
			{
				return base.Dispatcher;
			}
		}

		void IDispatcherHost.CloseWindow()
		{
			base.Close();
		}
	}
}
