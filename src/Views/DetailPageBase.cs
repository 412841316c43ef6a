using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Views
{
	public abstract class DetailPageBase : TradingDialogs, IPageHost, IBindableView, IDispatcherHost, System.Windows.Markup.IComponentConnector
	{
		protected DetailPageBase()
		{
			this.InitializeComponent();
		}

		[System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (this.contentLoaded)
			{
				return;
			}
			this.contentLoaded = true;
			System.Uri resourceLocator = new System.Uri(ResourceStrings.Lookup(-467538996), UriKind.Relative);
			System.Windows.Application.LoadComponent(this, resourceLocator);
		}

		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[System.Diagnostics.DebuggerNonUserCode, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			this.contentLoaded = true;
		}

		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[System.Diagnostics.DebuggerNonUserCode]
		internal System.Delegate CreateDetailHandler(Type delegateType, string handler)
		{
			return System.Delegate.CreateDelegate(delegateType, this, handler);
		}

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

		private bool contentLoaded;
	}
}
