using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;
using PortfolioManager.BusinessModel;

namespace Views
{
	public sealed class AccountSettingsView : ObservableViewBase, IComponentConnector
	{
		private bool contentLoaded;

		public AccountSettingsView()
		{
			InitializeComponent();
		}

		public static readonly DependencyProperty IsPrintingModeProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467596008), typeof(bool), typeof(AccountSettingsView), new PropertyMetadata(false));

		public static readonly DependencyProperty TextEditStyleProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467595987), typeof(Style), typeof(AccountSettingsView));

		public static readonly DependencyProperty AccountProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467427368), typeof(Account), typeof(AccountSettingsView));

		public bool IsPrintingMode
		{
			get
			{
				return (bool)GetValue(IsPrintingModeProperty);
			}
			set
			{
				SetValue(IsPrintingModeProperty, value);
			}
		}

		public Style TextEditStyle
		{
			get
			{
				return (Style)GetValue(TextEditStyleProperty);
			}
			set
			{
				SetValue(TextEditStyleProperty, value);
			}
		}

		public Account Account
		{
			get
			{
				return (Account)GetValue(AccountProperty);
			}
			set
			{
				SetValue(AccountProperty, value);
			}
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (!contentLoaded)
			{
				contentLoaded = true;
				Uri uriResource = new Uri(ResourceStrings.Lookup(-467598725), UriKind.Relative);
				Application.LoadComponent(this, uriResource);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			contentLoaded = true;
		}
	}
}
