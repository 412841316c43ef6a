/*
 * Tracks another FrameworkElement, held in the Element dependency property, and reports its actual
 * size through two plain properties with change notification. Setting Element moves the
 * SizeChanged subscription from the old element to the new one and notifies at once. Each later
 * size change of the tracked element notifies again. With no element, both sizes read 0.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;

namespace Views
{
	public sealed class ElementSizeProxy : FrameworkElement, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public FrameworkElement Element
		{
			get
			{
				return (FrameworkElement)this.GetValue(ElementSizeProxy.ElementProperty);
			}
			set
			{
				base.SetValue(ElementSizeProxy.ElementProperty, value);
			}
		}

		private static void OnElementChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
		{
			((ElementSizeProxy)target).HandleElementChanged(args);
		}

		private void HandleElementChanged(DependencyPropertyChangedEventArgs args)
		{
			FrameworkElement frameworkElement = (FrameworkElement)args.OldValue;
			FrameworkElement newElement = (FrameworkElement)args.NewValue;
			if (newElement != null)
			{
				// Subscribing to the new element and unsubscribing from the old one keeps a single
				// element feeding notifications; without the removal, a replaced element would
				// still trigger them.
				newElement.SizeChanged += new SizeChangedEventHandler(this.OnElementSizeChanged);
			}
			if (frameworkElement != null)
			{
				frameworkElement.SizeChanged -= new SizeChangedEventHandler(this.OnElementSizeChanged);
			}
			// This runs even when Element is set to null, so listeners re-read sizes that now
			// return 0.
			this.RaiseSizeChanged();
		}

		private void OnElementSizeChanged(object sender, SizeChangedEventArgs args)
		{
			this.RaiseSizeChanged();
		}

		private void RaiseSizeChanged()
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(ResourceStrings.Lookup(-467482657)));
				this.PropertyChanged(this, new PropertyChangedEventArgs(ResourceStrings.Lookup(-467482650)));
			}
		}

		public static readonly DependencyProperty ElementProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467482675), typeof(FrameworkElement), typeof(ElementSizeProxy), new PropertyMetadata(null, new PropertyChangedCallback(ElementSizeProxy.OnElementChanged)));

		public double ActualHeightValue
		{
			get
			{
				if (this.Element == null)
				{
					return 0.0;
				}
				return this.Element.ActualHeight;
			}
		}

		public double ActualWidthValue
		{
			get
			{
				if (this.Element == null)
				{
					return 0.0;
				}
				return this.Element.ActualWidth;
			}
		}
	}
}
