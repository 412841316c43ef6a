using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Markup;

namespace Views
{
	public sealed class AnimatedDecimalView : ObservableViewBase, IComponentConnector
	{
		private Storyboard increaseStoryboard;

		private Storyboard decreaseStoryboard;

		internal TextBlock valueTextBlock;

		private bool contentLoaded;

		public AnimatedDecimalView()
		{
			InitializeComponent();
		}

		public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467482738), typeof(TextAlignment), typeof(AnimatedDecimalView), new PropertyMetadata(TextAlignment.Left));

		public static readonly DependencyProperty DecimalValueProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467482734), typeof(object), typeof(AnimatedDecimalView), new PropertyMetadata(new PropertyChangedCallback(OnDecimalValueChanged)));

		private Storyboard GetIncreaseStoryboard()
		{
			if (increaseStoryboard == null)
			{
				increaseStoryboard = valueTextBlock.FindResource(ResourceStrings.Lookup(-467482719)) as Storyboard;
			}
			return increaseStoryboard;
		}

		private Storyboard GetDecreaseStoryboard()
		{
			if (decreaseStoryboard == null)
			{
				decreaseStoryboard = valueTextBlock.FindResource(ResourceStrings.Lookup(-467482816)) as Storyboard;
			}
			return decreaseStoryboard;
		}

		public TextAlignment TextAlignment
		{
			get
			{
				return (TextAlignment)GetValue(TextAlignmentProperty);
			}
			set
			{
				SetValue(TextAlignmentProperty, value);
			}
		}

		public object DecimalValue
		{
			get
			{
				return GetValue(DecimalValueProperty);
			}
			set
			{
				SetValue(DecimalValueProperty, value);
			}
		}

		private static void OnDecimalValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue != null && e.NewValue != null)
			{
				AnimatedDecimalView view = (AnimatedDecimalView)d;
				int num = Comparer.Default.Compare(e.OldValue, e.NewValue);
				if (num < 0)
				{
					view.BeginStoryboard(view.GetIncreaseStoryboard());
				}
				else if (num > 0)
				{
					view.BeginStoryboard(view.GetDecreaseStoryboard());
				}
			}
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (!contentLoaded)
			{
				contentLoaded = true;
				Uri uriResource = new Uri(ResourceStrings.Lookup(-467482781), UriKind.Relative);
				Application.LoadComponent(this, uriResource);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			if (connectionId == 1)
			{
				valueTextBlock = (TextBlock)target;
			}
			else
			{
				contentLoaded = true;
			}
		}
	}
}
