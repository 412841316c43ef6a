using System;
using System.Collections;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

/// <summary>
/// An element whose background brush flashes when its 'Value' property changes.
/// </summary>
public sealed class ValueFlashElement : FrameworkContentElement
{
   private Storyboard m_backgroundChangedStoryBoard;
   private Storyboard m_backgroundDataChangedStoryBoard;

   public static readonly DependencyProperty BackgroundBrushProperty = DependencyProperty.Register(nameof(BackgroundBrush), typeof(Brush), typeof(ValueFlashElement), new PropertyMetadata(Brushes.Transparent));

   /// <summary>
   /// The brush that will be used to 'colour' the visual feedback
   /// </summary>
   public Brush BackgroundBrush
   {
      get { return (Brush)GetValue(BackgroundBrushProperty); }
      set { SetValue(BackgroundBrushProperty, value); }
   }

   public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(object), typeof(ValueFlashElement), new PropertyMetadata(ValueChanged));

   /// <summary>
   /// The object to watch.  Visual feedback occurs when the Value property changes.
   /// </summary>
   public object Value
   {
      get { return GetValue(ValueProperty); }
      set { SetValue(ValueProperty, value); }
   }

   /// <summary>
   /// Static method to start the visual feedback.
   /// </summary>
   /// <param name="behavior">Object to do the visual feedback</param>
   /// <param name="args">Event arguments</param>
   private static void ValueChanged(DependencyObject behavior, DependencyPropertyChangedEventArgs args)
   {
      // Nothing flashes when either value is null, so the first assignment and any change to or
      // from null stay silent.
      if (args.OldValue != null && args.NewValue != null)
      {
         var true_behavior = (ValueFlashElement)behavior;

         // Comparer.Default needs the values to be IComparable of matching types; a rise gives a
         // negative result and flashes green, a fall flashes pink, and equal values do nothing.
         var result = Comparer.Default.Compare(args.OldValue, args.NewValue);
         if (result < 0)
         {
            true_behavior.AnimateIncreaseHighlight();
         }
         else
         {
            if (result > 0)
            {
               true_behavior.AnimateDecreaseHighlight();
            }
         }
      }
   }

   /// <summary>
   /// create and play an animation to decrease highlight.
   /// </summary>
   private void AnimateDecreaseHighlight()
   {
      // The storyboard is built on the first fall and reused afterwards, so repeated changes
      // allocate nothing new.
      if (this.m_backgroundChangedStoryBoard == null)
      {
         var animation = new ColorAnimation()
         {
            From = Colors.LightPink,
            To = Colors.Transparent,
            Duration = new Duration(TimeSpan.FromSeconds(3.0))
         };

         // Animating BackgroundBrush.Color only works while the brush is a SolidColorBrush.
         var propertyPath = new PropertyPath($"{nameof(BackgroundBrush)}.{nameof(SolidColorBrush.Color)}");

         this.m_backgroundChangedStoryBoard = new Storyboard();
         Storyboard.SetTargetProperty(this.m_backgroundChangedStoryBoard, propertyPath);

         this.m_backgroundChangedStoryBoard.Children.Add(animation);
      }

      // SnapshotAndReplace restarts the fade from pink at the current colour, so a fast run of
      // changes keeps the highlight visible instead of queuing animations.
      this.m_backgroundChangedStoryBoard.Begin(this, HandoffBehavior.SnapshotAndReplace);
   }

   /// <summary>
   /// create and play an animation to increase highlight.
   /// </summary>
   private void AnimateIncreaseHighlight()
   {
      // Kept apart from the decrease storyboard so each direction keeps its own cached animation.
      if (this.m_backgroundDataChangedStoryBoard == null)
      {
         var animation = new ColorAnimation()
         {
            From = Colors.LightGreen,
            To = Colors.Transparent,
            Duration = new Duration(TimeSpan.FromSeconds(3.0))
         };

         var propertyPath = new PropertyPath($"{nameof(BackgroundBrush)}.{nameof(SolidColorBrush.Color)}");

         this.m_backgroundDataChangedStoryBoard = new Storyboard();
         Storyboard.SetTargetProperty(this.m_backgroundDataChangedStoryBoard, propertyPath);

         this.m_backgroundDataChangedStoryBoard.Children.Add(animation);
      }

      // Either storyboard replaces whatever animation is running on the colour, so a rise right
      // after a fall switches straight to green.
      this.m_backgroundDataChangedStoryBoard.Begin(this, HandoffBehavior.SnapshotAndReplace);
   }
}
