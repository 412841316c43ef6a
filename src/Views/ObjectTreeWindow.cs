using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

namespace Views
{
	[CommandName("SetupParameters")]
	public sealed class ObjectTreeWindow : TradingDialogs, IObjectTreeHost, IBindableView, IDispatcherHost, System.Windows.Markup.IComponentConnector
	{
		public ObjectTreeWindow(UserSession globalItemType, TypeSafeObjectID<AlertObject> objectId)
		{
			this.InitializeComponent();
			this.viewModel = new SavedValueEditor(this, globalItemType, objectId);
			base.DataContext = this.GetViewModel();
		}

		public ObjectTreeWindow(UserSession globalItemType, TypeSafeObjectID<CurrencyConversionMapObject> objectId)
		{
			this.InitializeComponent();
			this.viewModel = new SavedValueEditor(this, globalItemType, objectId);
			base.DataContext = this.GetViewModel();
		}

		public ObjectTreeWindow(UserSession globalItemType, TypeSafeObjectID<CustomGridObject> objectId)
		{
			this.InitializeComponent();
			this.viewModel = new SavedValueEditor(this, globalItemType, objectId);
			base.DataContext = this.GetViewModel();
		}

		public ObjectTreeWindow(UserSession globalItemType, TypeSafeObjectID<InstrumentFormulaObject> objectId)
		{
			this.InitializeComponent();
			this.viewModel = new SavedValueEditor(this, globalItemType, objectId);
			base.DataContext = this.GetViewModel();
		}

		public ObjectTreeWindow(UserSession globalItemType, TypeSafeObjectID<BrokerageFormulaObject> objectId)
		{
			this.InitializeComponent();
			this.viewModel = new SavedValueEditor(this, globalItemType, objectId);
			base.DataContext = this.GetViewModel();
		}

		private readonly SavedValueEditor viewModel;

		internal TreeView objectTree;

		private bool contentLoaded;

		public SavedValueEditor GetViewModel()
		{
			return this.viewModel;
		}

		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0"), System.Diagnostics.DebuggerNonUserCode, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			if (connectionId == 1)
			{
				this.objectTree = (TreeView)target;
				return;
			}
			this.contentLoaded = true;
		}

		[System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (this.contentLoaded)
			{
				return;
			}
			this.contentLoaded = true;
			System.Uri resourceLocator = new System.Uri(ResourceStrings.Lookup(-467539655), UriKind.Relative);
			System.Windows.Application.LoadComponent(this, resourceLocator);
		}

		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[System.Diagnostics.DebuggerNonUserCode]
		internal System.Delegate CreateObjectHandler(Type delegateType, string handler)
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
	}
}
