/*
 * Wraps Silverlight layout, brush, animation and imaging calls in static helpers with fixed
 * signatures. The grid-placement and z-order helpers read and write attached properties on the
 * element. The brush and animation factories build fully configured objects from plain values. The
 * attached Tag property stores an arbitrary object on column definitions, row definitions or any
 * other dependency object, and all of those overloads share TagProperty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MsiMediaImaging = System.Windows.Media.Imaging;
using System.Windows.Media.Animation;


namespace MindFusion.UI.Silverlight
{
	/// <summary>
	/// Defines methods used to bridge the WPF and Silverlight platforms.
	/// </summary>
	internal static class Interop
	{
		/// <summary>
		/// Only the origin is transformed into relativeTo's space, and the size comes straight from
		/// ActualWidth/ActualHeight. An element at offset (10,20) sized 100x50 gives
		/// Rect(10,20,100,50), and a scaled or rotated element still reports its unscaled size.
		/// </summary>
		public static Rect GetRelativeBounds(
			this FrameworkElement element,
			UIElement relativeTo)
		{
			return new Rect(
				element.TransformToVisual(relativeTo).Transform(
				new Point(0, 0)),
				new Size(element.ActualWidth, element.ActualHeight));
		}

		public static void SetTag(
			ColumnDefinition columnDefinition,
			object tag)
		{
			// The cast is needed because without it overload resolution would pick this
			// ColumnDefinition overload again and recurse forever.
			SetTag((DependencyObject)columnDefinition, tag);
		}

		public static object GetTag(ColumnDefinition columnDefinition)
		{
			return GetTag((DependencyObject)columnDefinition);
		}

		public static void SetTag(
			RowDefinition rowDefinition,
			object tag)
		{
			SetTag((DependencyObject)rowDefinition, tag);
		}

		public static object GetTag(RowDefinition rowDefinition)
		{
			return GetTag((DependencyObject)rowDefinition);
		}

		public static int GetGridRow(UIElement element)
		{
			// The value is unboxed as int; an element that was never placed reads the property's
			// default of 0.
			return (int)element.GetValue(Grid.RowProperty);
		}

		public static void SetGridRow(
			UIElement element,
			int value)
		{
			element.SetValue(Grid.RowProperty, value);
		}

		public static int GetGridColumn(UIElement element)
		{
			return (int)element.GetValue(Grid.ColumnProperty);
		}

		public static void SetGridColumn(
			UIElement element,
			int value)
		{
			element.SetValue(Grid.ColumnProperty, value);
		}

		public static int GetGridRowSpan(UIElement element)
		{
			return (int)element.GetValue(Grid.RowSpanProperty);
		}

		public static void SetGridRowSpan(
			UIElement element,
			int value)
		{
			element.SetValue(Grid.RowSpanProperty, value);
		}

		public static int GetGridColumnSpan(UIElement element)
		{
			return (int)element.GetValue(Grid.ColumnSpanProperty);
		}

		public static void SetGridColumnSpan(
			UIElement element,
			int value)
		{
			element.SetValue(Grid.ColumnSpanProperty, value);
		}

		public static int GetZIndex(UIElement element)
		{
			return Canvas.GetZIndex(element);
		}

		public static void SetZIndex(
			UIElement element,
			int value)
		{
			Canvas.SetZIndex(element, value);
		}

		public static double GetImageWidth(
			MsiMediaImaging.BitmapImage image)
		{
			// Widens the decoded bitmap's pixel count to double; this is the image's source size,
			// not its displayed size.
			return image.PixelWidth;
		}

		public static double GetImageHeight(
			MsiMediaImaging.BitmapImage image)
		{
			return image.PixelHeight;
		}

		/// <summary>
		/// Builds a two-stop gradient, with start at offset 0 and end at offset 1, oriented by
		/// angle through the brush's angle constructor.
		/// </summary>
		public static LinearGradientBrush CreateLinearGradientBrush(
			Color start,
			Color end,
			double angle)
		{
			GradientStopCollection gradient = new GradientStopCollection();

			gradient.Add(new GradientStop()
			{
				Color = start,
				Offset = 0
			});
			gradient.Add(new GradientStop()
			{
				Color = end,
				Offset = 1
			});

			return new LinearGradientBrush(gradient, angle);
		}

		public static LinearGradientBrush CreateLinearGradientBrush(
			GradientStopCollection gradient,
			Point start,
			Point end)
		{
			LinearGradientBrush brush = new LinearGradientBrush();
			brush.GradientStops = gradient;
			brush.StartPoint = start;
			brush.EndPoint = end;

			return brush;
		}

		/// <summary>
		/// Setting both From and To makes each run begin at from, whatever the property's current
		/// value.
		/// </summary>
		public static DoubleAnimation CreateDoubleAnimation(
			Duration duration,
			double from,
			double to)
		{
			DoubleAnimation animation = new DoubleAnimation();
			animation.Duration = duration;
			animation.From = from;
			animation.To = to;

			return animation;
		}

		/// <summary>
		/// Adds the timeline to the board, then records its target object and property as attached
		/// values on the timeline.
		/// </summary>
		public static void AddStoryboardChild(
			Storyboard board,
			Timeline timeline,
			DependencyObject target,
			PropertyPath path)
		{
			board.Children.Add(timeline);
			Storyboard.SetTarget(timeline, target);
			Storyboard.SetTargetProperty(timeline, path);
		}

		/// <summary>
		/// Pairs offsets and colors by index, and the loop runs over colors. Three colors with
		/// offsets {0, 0.5, 1} give three stops, while a shorter offsets array throws
		/// IndexOutOfRangeException.
		/// </summary>
		public static Brush CreateGradient(
			Point start,
			Point end,
			double[] offsets,
			Color[] colors)
		{
			LinearGradientBrush linearBrush = new LinearGradientBrush()
			{
				StartPoint = start,
				EndPoint = end
			};

			for (int i = 0; i < colors.Length; i++)
			{
				linearBrush.GradientStops.Add(
					new GradientStop()
					{
						Offset = offsets[i],
						Color = colors[i]
					});
			}

			return linearBrush;
		}

		/// <summary>
		/// Attached property owned by Interop with a null default, so GetTag returns null until
		/// SetTag is called.
		/// </summary>
		public static DependencyProperty TagProperty =
			DependencyProperty.RegisterAttached(
				"Tag",
				typeof(object),
				typeof(Interop),
				new PropertyMetadata(null));

		public static void SetTag(
			DependencyObject target,
			object value)
		{
			target.SetValue(TagProperty, value);
		}

		public static object GetTag(DependencyObject target)
		{
			return target.GetValue(TagProperty);
		}
	}
}
