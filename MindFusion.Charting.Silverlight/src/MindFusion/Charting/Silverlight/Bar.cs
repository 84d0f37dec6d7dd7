using System;
using System.Windows;
using System.Windows.Shapes;

namespace MindFusion.Charting.Silverlight
{
	/// <summary>
	/// One bar of a bar series. Rect is its place on the canvas and Placement its rectangle in
	/// data units. A bar with a progress value is drawn in two parts split at ZeroBarWidth from
	/// its top-left corner, the value part on the side of zero: for a horizontal bar right of
	/// zero the value part is ZeroBarWidth wide and the remaining part follows it; for a vertical
	/// bar above zero the remaining part is ZeroBarWidth high on top and the value part lies
	/// below it. A negative ZeroOffset (the bar's far end) marks a bar below or left of zero,
	/// whose parts trade places.
	/// </summary>
	public class Bar : ChartElement
	{
		internal double width, height;
		private bool horizontal;

		public double ZeroOffset { get; set; }

		public int SeriesOrdinal { get; set; }

		public int BarIndex { get; set; }

		public double Width
		{
			get { return width; }
		}

		public double Height
		{
			get { return height; }
		}

		public Rect Rect { get; set; }

		public BoundingBox Placement { get; set; }

		public double ZeroBarWidth { get; set; }

		/// <summary>
		/// The whole bar.
		/// </summary>
		public override Shape CreateShape()
		{
			return CreatePart(width, height, Fill);
		}

		/// <summary>
		/// The part of the bar up to its progress value.
		/// </summary>
		public Shape CreateValueShape(BarType barType)
		{
			horizontal = IsHorizontal(barType);
			return CreateSplitPart(horizontal != ZeroOffset < 0, Fill);
		}

		/// <summary>
		/// The rest of the bar beyond its progress value, outlined and not filled.
		/// </summary>
		public Shape CreateZeroShape(BarType barType)
		{
			horizontal = IsHorizontal(barType);
			return CreateSplitPart(horizontal == ZeroOffset < 0, null);
		}

		/// <summary>
		/// The part between the top-left corner and the split (near), or the part beyond it.
		/// </summary>
		private Shape CreateSplitPart(bool near, System.Windows.Media.Brush fill)
		{
			double part = near ? ZeroBarWidth : Math.Max(0, (horizontal ? width : height) - ZeroBarWidth);
			return horizontal ? CreatePart(part, height, fill) : CreatePart(width, part, fill);
		}

		/// <summary>
		/// A line across the bar where its two parts meet. It is placed at the bar's top-left
		/// corner and carries its own offset to the split.
		/// </summary>
		public Shape CreateZeroMarker()
		{
			System.Windows.Shapes.Line marker = new System.Windows.Shapes.Line();
			if (horizontal)
			{
				marker.X1 = marker.X2 = ZeroBarWidth;
				marker.Y2 = height;
			}
			else
			{
				marker.Y1 = marker.Y2 = ZeroBarWidth;
				marker.X2 = width;
			}
			ApplyStroke(marker);
			return marker;
		}

		private Shape CreatePart(double partWidth, double partHeight, System.Windows.Media.Brush fill)
		{
			Rectangle rectangle = new Rectangle();
			rectangle.Width = partWidth;
			rectangle.Height = partHeight;
			rectangle.Fill = fill;
			ApplyStroke(rectangle);
			return rectangle;
		}

		private static bool IsHorizontal(BarType barType)
		{
			return barType == BarType.Horizontal || barType == BarType.HorizontalStack || barType == BarType.HorizontalOverlay;
		}
	}
}
