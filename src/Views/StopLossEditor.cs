using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;
using PortfolioManager.DatabaseModel;

namespace Views
{
	public sealed class StopLossEditor : ObservableViewBase, IComponentConnector
	{
		private bool contentLoaded;

		public StopLossEditor()
		{
			InitializeComponent();
		}

		public static readonly DependencyProperty InitialStopLossOrTargetTypeProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467533328), typeof(InitialStopLossOrTargetType), typeof(StopLossEditor));

		public static readonly DependencyProperty CurrentStopLossPriceProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467521026), typeof(decimal?), typeof(StopLossEditor), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public InitialStopLossOrTargetType InitialStopLossOrTargetType
		{
			get
			{
				return (InitialStopLossOrTargetType)GetValue(InitialStopLossOrTargetTypeProperty);
			}
			set
			{
				SetValue(InitialStopLossOrTargetTypeProperty, value);
			}
		}

		public decimal? CurrentStopLossPrice
		{
			get
			{
				return (decimal?)GetValue(CurrentStopLossPriceProperty);
			}
			set
			{
				SetValue(CurrentStopLossPriceProperty, value);
			}
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (!contentLoaded)
			{
				contentLoaded = true;
				Uri uriResource = new Uri(ResourceStrings.Lookup(-467649445), UriKind.Relative);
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
