/*
 * Lays out and draws bar series on an axes chart and answers hit tests on the drawn bars. Progress
 * values and label texts come either from the data source, by property name, or from each series'
 * own settings. Layout turns each point into a data-space BoundingBox in its series' dataPoints,
 * following the first series' bar type. It then shrinks and shifts chartAreaRect so that label
 * rectangles fit, and builds the label blocks that rendering later places, so layout must run
 * before rendering. Rendering maps the boxes to pixels, rebuilds each series' bars list and draws
 * bars, progress parts and annotations. Hit testing, anchors and dragging read that list, while
 * stacked types widen the axis range through the maximum and minimum overrides.
 */
namespace MindFusion.Charting.Silverlight
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Shapes;
	using App.Charts;

	/// <summary>
	/// Represents a bar chart.
	/// </summary>
	public class BarChart : AxesChart
	{
		/// <summary>
		/// Identifies the SeriesWidth dependency property.
		/// </summary>
		public static readonly DependencyProperty SeriesWidthProperty;

		static BarChart()
		{
			// SeriesWidth defaults to 0.8 and any change calls OnDataChanged. It is the share of
			// one axis interval given to a whole group of side-by-side or stacked bars;
			// single-series and overlay layouts use each series' BarWidth instead.
			var metadata = new PropertyMetadata(0.8, OnDataChanged);
			SeriesWidthProperty = DependencyProperty.Register("SeriesWidth", typeof(double), typeof(BarChart), metadata);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BarChart"/> class.
		/// </summary>
		public BarChart()
		{
		}

		/// <summary>
		/// Gets or sets the thickness of the bar series as a portion of the available space. Values should range from 0 to 1.
		/// </summary>
		[DefaultValue(0.8)]
		[Description("Gets or sets the thickness of the bar series as a portion of the available space. Values should range from 0 to 1.")]
		[Category("Appearance")]
		public double SeriesWidth
		{
			get { return (double)GetValue(SeriesWidthProperty); }
			set { SetValue(SeriesWidthProperty, value); }
		}
		
		/// <summary>
		/// The boxes must exist before the chart area is adjusted, because rearrangeChartAreaRect
		/// measures labels placed against those boxes and also creates the label blocks that
		/// RenderBars positions later.
		/// </summary>
		internal override void PrepareBarLayout()
		{
			base.PrepareBarLayout();

			this.updateZeroAxesPosition();
			this.rearrangeChartAreaRect();
		}

		/// <summary>
		/// For each BarSeries, a data source with a ProgressPath wins: progress is read per data
		/// item and the Progress list is not parsed. Otherwise a non-empty Progress list is parsed
		/// by the series. With neither, progressValues is not touched here.
		/// </summary>
		internal override void UpdateSeriesValues()
		{
			base.UpdateSeriesValues();

			var barSeriesWithProgress = Series.OfType<BarSeries>().ToList();

			foreach (var series in barSeriesWithProgress)
			{
				if (this.DataSource != null)
				{
					if (!string.IsNullOrEmpty(series.ProgressPath))
					{
						this.dataBindBarProgress(series);
						continue;
					}
				}

				if (series.Progress.Count > 0)
				{
					series.ParseProgressValues();
				}
			}
		}

		private void dataBindBarProgress(BarSeries barSeries)
		{
			// Rebuilds progressValues with exactly one entry per data item in enumeration order,
			// so entry k is the progress of the bar for data point k.
			barSeries.progressValues.Clear();

			foreach (var data in this.DataSource)
			{
				barSeries.progressValues.Add(this.processProgressDataFromBarSeries(data, barSeries));
			}
		}

		private double processProgressDataFromBarSeries(object data, BarSeries barSeries)
		{
			var progressValue = string.Empty;
			if (data != null && barSeries.ProgressPath != null)
			{
				// Reads the property named by ProgressPath through reflection; when the item has
				// no such public property, the item's own ToString text is parsed instead. A
				// property returning null converts to an empty string.
				var propInfo = data.GetType().GetProperty(barSeries.ProgressPath);
				if (propInfo != null)
					progressValue = Convert.ToString(propInfo.GetValue(data, null));
				else
					progressValue = data.ToString();
			}

			// Progress that is missing, null or cannot be parsed falls back to 100. Any parse
			// exception is swallowed.
			var result = 100d;
			try
			{
				// double.Parse uses the current culture, so "2.5" gives 2.5 where the period is
				// the decimal separator; an empty string throws and the result stays at the
				// fallback.
				result = double.Parse(progressValue.ToString());
			}
			catch (Exception)
			{ }

			return result;
		}

		internal override void RenderBars()
		{
			// Without a canvas nothing is drawn, not even the parts drawn by the base class.
			if (this.chartCanvas == null)
				return;

			base.RenderBars();

			// Bars are drawn before labels are placed; locateTopLabels also rebuilds each series'
			// bars list, which hit testing reads.
			this.locateTopLabels();
			this.locateBarChartLabels();
			this.CompleteRendering();
		}

		/// <summary>
		/// Grows a copy of the chart area to the union of every inner and top label rectangle in
		/// pixels, then shrinks and shifts the real chart area by how far that union sticks out.
		/// Every series is cast to BarSeries here. It also rebuilds the label text blocks: inner
		/// label blocks go into topLabelBlocks and top label blocks into innerLabelBlocks, which is
		/// the pairing locateBarChartLabels expects.
		/// </summary>
		private void rearrangeChartAreaRect()
		{
			var defaultRect = new Rect();
			defaultRect.X = this.chartAreaRect.X;
			defaultRect.Y = this.chartAreaRect.Y;
			defaultRect.Width = this.chartAreaRect.Width;
			defaultRect.Height = this.chartAreaRect.Height;

			foreach (BarSeries series in this.Series)
			{
				series.topLabelBlocks.Clear();
				series.innerLabelBlocks.Clear();

				// Labels exist only for indexes present in both the placement list and the text
				// list; extra texts are ignored.
				for (int i = 0; i < series.dataPoints.Count; i++)
				{
					if (series.innerLabelTexts.Count > i)
					{
						var barPlacement = series.dataPoints[i];
						// The anchor is the centre of the bar in data coordinates, where Top is
						// the upper edge: a box with Left 1, Width 0.5, Top 10 and Height 10 gives
						// (1.25, 5).
						var labelPos = new Point(barPlacement.Left + barPlacement.Width / 2, barPlacement.Top - barPlacement.Height / 2);
						var textBlock = ChartUtilities.CreateLabel(series.innerLabelTexts[i], series.LabelFontFamily, series.LabelFontSize, series.LabelFontStyle, series.LabelFontWeight);
						// The Tag keeps the unmapped anchor so the block can be mapped again after
						// the chart area has moved.
						textBlock.Tag = labelPos;
						series.topLabelBlocks.Add(textBlock);
						var labelSize = ChartUtilities.CalculateLabelSize(textBlock);
						var tl = this.MapPoint(labelPos);
						tl = ChartUtilities.LocateInnerBarLabel(series.IsHorizontal, tl, labelSize);
						Rect innerLabelRect = new Rect();
						// Vertical bars show their inner labels turned by -90 degrees, so the
						// measured width and height swap for the space they cover.
						if (series.IsHorizontal)
							innerLabelRect = new Rect(tl, labelSize);
						else
							innerLabelRect = new Rect(tl, new Size(labelSize.Height, labelSize.Width));
						defaultRect.Union(innerLabelRect);
					}
					if (series.topLabelTexts.Count > i)
					{
						var barPlacement = series.dataPoints[i];
						Point labelPos = new Point();
						// distanceFromZero is true for a bar on the positive side, whose label
						// sits beyond its far end; a bar left of or below the zero position takes
						// its label at its left or bottom edge instead.
						bool distanceFromZero = true;
						if (series.IsHorizontal)
						{
							if (barPlacement.Left < this.zeroPosition.X)
								distanceFromZero = false;
							if (distanceFromZero == true)
								labelPos = new Point(barPlacement.Left + barPlacement.Width, barPlacement.Top - barPlacement.Height / 2);
							else
								labelPos = new Point(barPlacement.Left, barPlacement.Top - barPlacement.Height / 2);
						}
						else
						{
							if (barPlacement.BottomRight.Y < this.zeroPosition.Y)
								distanceFromZero = false;
							if (distanceFromZero == true)
								labelPos = new Point(barPlacement.Left + barPlacement.Width / 2, barPlacement.Top);
							else
								labelPos = new Point(barPlacement.Left + barPlacement.Width / 2, barPlacement.BottomRight.Y);
						}
						var textBlock = ChartUtilities.CreateLabel(series.topLabelTexts[i], series.LabelFontFamily, series.LabelFontSize, series.LabelFontStyle, series.LabelFontWeight);
						textBlock.Tag = labelPos;
						series.innerLabelBlocks.Add(textBlock);
						var labelSize = ChartUtilities.CalculateLabelSize(textBlock);
						var tl = this.MapPoint(labelPos);
						tl = ChartUtilities.LocateTopBarLabel(series.IsHorizontal, distanceFromZero, series.TopLabelOffset, tl, labelSize);
						Rect topLabelRect = new Rect(tl, labelSize);
						defaultRect.Union(topLabelRect);
					}
				}
			}

			// The excess is how much wider or taller the union is than the chart area. Example: an
			// area 400 wide at Left 50, with a label reaching Left 40 and nothing past the right
			// edge, gives a union width of 410, so the area shrinks to 390 and moves right by 10.
			// An excess as large as the area itself is not applied, so the size never drops to
			// zero or below.
			double scaleX = defaultRect.Width - this.chartAreaRect.Width;
			double scaleY = defaultRect.Height - this.chartAreaRect.Height;
			if (scaleY < this.chartAreaRect.Height)
			{
				this.chartAreaRect.Height -= scaleY;
			}
			if (scaleX < this.chartAreaRect.Width)
			{
				this.chartAreaRect.Width -= scaleX;
			}

			// The shift is how far the union extends left of and above the chart area, which is
			// zero when no label crosses those edges.
			double offSet = this.chartAreaRect.Left - defaultRect.Left;
			double offSetY = this.chartAreaRect.Top - defaultRect.Top;
			this.chartAreaRect = ChartUtilities.OffsetRect(this.chartAreaRect, offSet, offSetY);
		}

		/// <summary>
		/// Turns each series' data-space boxes into drawn bars. It maps the corners to pixels and
		/// adds a Bar record to the series' bars list. It then draws one plain shape, or a value
		/// shape and a remainder shape when the bar has a non-zero progress value, followed by the
		/// bar's annotations. The bars list is cleared first, so it always reflects the latest
		/// render.
		/// </summary>
		private void locateTopLabels()
		{
			int count = this.Series.Count;
			for (int i = 0; i < count; i++)
			{
				BarSeries barSer = this.Series[i] as BarSeries;
				barSer.bars.Clear();
				int res = 0;
				bool dirFlag = false;
				// dirFlag marks the three horizontal bar types; it picks which pixel axis the
				// progress split and the annotations use.
				if (barSer.BarType == BarType.Horizontal || barSer.BarType == BarType.HorizontalOverlay || barSer.BarType == BarType.HorizontalStack)
					dirFlag = true;
				for (int j = 0; j < barSer.dataPoints.Count; j++)
				{
					BoundingBox barPlacement = barSer.dataPoints[j];

					// zeroOffset records the bar's far end, negative for a bar below or left of
					// zero; the bar reads it to draw its progress part from the zero side.
					double zeroOffset = 0d;
					if (dirFlag)
						zeroOffset = barPlacement.TopLeft.X < 0 ? barPlacement.TopLeft.X : barPlacement.TopRight.X;
					else
						zeroOffset = barPlacement.BottomRight.Y < 0 ? barPlacement.BottomRight.Y : barPlacement.TopLeft.Y;
					
					Point tl = this.MapPoint(barPlacement.TopLeft);
					Point br = this.MapPoint(barPlacement.BottomRight);

					// With an effect applied, the box is snapped outward to whole pixels: tl
					// (10.4, 20.7) and br (30.2, 80.1) become (10, 20) and (31, 81).
					if (barSer.Effect != null)
					{
						tl.X = Math.Floor(tl.X);
						tl.Y = Math.Floor(tl.Y);
						br.X = Math.Ceiling(br.X);
						br.Y = Math.Ceiling(br.Y);
					}

					// When zooming, a bar with either mapped corner outside the chart area is not
					// drawn and gets no Bar record, so it cannot be hit-tested or dragged.
					if (this.Behavior == Behavior.ZoomChart &&
						(!ChartUtilities.PointWithinRect(this.chartAreaRect, tl) || !ChartUtilities.PointWithinRect(this.chartAreaRect, br)))
					{
						res++;
						continue;
					}

					// A progress value of zero, or no entry at all, draws a plain bar. Any other
					// value is a coordinate on the value axis where the bar is split, so the parse
					// fallback of 100 means coordinate 100.
					var zeroLevel = 0d;
					// res counts skipped bars too, so it stays the data index for progress values,
					// colours and annotation indices.
					if (barSer.progressValues.Count > res)
						zeroLevel = barSer.progressValues[res];
					Bar newBar = new Bar();
					newBar.ZeroOffset = zeroOffset;
					newBar.SeriesOrdinal = i;
					newBar.BarIndex = j;
					// Width and height are absolute pixel differences, so they are never negative.
					newBar.width = Math.Abs(br.X - tl.X);
					newBar.height = Math.Abs(br.Y - tl.Y);
					newBar.Fill = barSer.GetFill(res);
					newBar.StrokeThickness = barSer.StrokeThickness;
					newBar.Stroke = barSer.GetStroke(res);
					newBar.Rect = new Rect(tl.X, tl.Y, newBar.Width, newBar.Height);
					newBar.Placement = barPlacement;

					barSer.bars.Add(newBar);

					if (zeroLevel == 0)
					{
						FrameworkElement shape = newBar.CreateShape();
						shape.Effect = barSer.Effect;
						// For vertical stacks earlier series get higher z-indexes: with three
						// series the shapes get 3, 2 and 1, and the first series is drawn over the
						// later ones.
						if (barSer.BarType == BarType.VerticalStack)
							Canvas.SetZIndex(shape, this.Series.Count - i);
						this.positionShape(shape, tl.X, tl.Y);
					}
					else
					{
						if (dirFlag)
						{
							// ZeroBarWidth is the pixel distance from the bar's top-left corner to
							// the mapped progress coordinate: with tl.X at 100 and the progress
							// mapping to X 160, it is 60.
							Point distance = this.MapPoint(new Point(zeroLevel, this.zeroPosition.Y));
							if (barSer.Effect != null)
							{
								// This reduces each coordinate to its integer part, in line with
								// the whole-pixel snapping applied to the bar corners when an
								// effect is set.
								distance.X = distance.X - (distance.X - (int)(distance.X));
								distance.Y = distance.Y - (distance.Y - (int)(distance.Y));
							}
							newBar.ZeroBarWidth = Math.Abs(tl.X - distance.X);
						}
						else
						{
							Point distance = this.MapPoint(new Point(this.zeroPosition.X, zeroLevel));
							if (barSer.Effect != null)
							{
								distance.X = distance.X - (distance.X - (int)(distance.X));
								distance.Y = distance.Y - (distance.Y - (int)(distance.Y));
							}
							newBar.ZeroBarWidth = Math.Abs(tl.Y - distance.Y);
						}
						// The bar is split into two shapes, and the positioning below places one
						// directly after the other along the bar.
						Shape shape = newBar.CreateValueShape(barSer.BarType);
						shape.Effect = barSer.Effect;
						if (barSer.BarType == BarType.VerticalStack)
							Canvas.SetZIndex(shape, this.Series.Count - i);
						Shape zeroBarShape = newBar.CreateZeroShape(barSer.BarType);
						zeroBarShape.Effect = barSer.Effect;
						if (barSer.BarType == BarType.VerticalStack)
							Canvas.SetZIndex(zeroBarShape, this.Series.Count - i);
						// The value shape always sits on the zero side of the bar and the
						// remainder shape on the far side. For a horizontal bar at or right of
						// zero, the value shape starts at tl and the remainder follows it. For a
						// bar left of zero, the value shape is right-aligned to the bar's end and
						// the remainder starts at tl.
						if (dirFlag)
						{
							if (barPlacement.Left >= this.zeroPosition.X)
								this.positionShape(shape, tl.X, tl.Y);
							else
								this.positionShape(shape, tl.X + (newBar.Width - shape.Width), tl.Y);
							if (barPlacement.Left >= this.zeroPosition.X)
								this.positionShape(zeroBarShape, tl.X + shape.Width, tl.Y);
							else
								this.positionShape(zeroBarShape, tl.X, tl.Y);
						}
						else
						{
							// A vertical bar whose Top lies above the zero position has its far
							// end at tl, so the remainder shape goes first and the value shape
							// below it; otherwise the value shape starts at tl and the remainder
							// follows underneath.
							if (barPlacement.Top > this.zeroPosition.Y)
							{
								this.positionShape(shape, tl.X, tl.Y + zeroBarShape.Height);
							}
							else
								this.positionShape(shape, tl.X, tl.Y);

							if (barPlacement.Top > this.zeroPosition.Y)
								this.positionShape(zeroBarShape, tl.X, tl.Y);
							else
								this.positionShape(zeroBarShape, tl.X, tl.Y + shape.Height);
						}
						// The zero marker is always placed at the bar's mapped top-left corner.
						Shape zeroMarker = newBar.CreateZeroMarker();
						this.positionShape(zeroMarker, tl.X, tl.Y);
					}

					// Only annotations whose Index equals this bar's data index are drawn.
					// barLength is the bar's pixel thickness: its width for vertical bars and its
					// height for horizontal ones.
					foreach (var annotation in barSer.Annotations)
					{
						Annotation ann = annotation;
						double barLength = newBar.width;
						if (dirFlag)
							barLength = newBar.height;
						if (ann.Index == res)
						{
							this.positionAnnotation(barPlacement, barLength, ann, dirFlag,
							barSer.LabelFontFamily, barSer.LabelFontSize, barSer.LabelFontStyle, barSer.LabelFontWeight);
						}
					}

					res++;
				}
			}
		}

		/// <summary>
		/// Draws one annotation for one bar: an optional circle or stick marker at the annotation's
		/// Value on the value axis, plus an optional label centred across the bar's thickness.
		/// Horizontal bars map (Value, Top) and vertical bars map (Left, Value), so the anchor lies
		/// on the bar's upper or left edge. The label goes beside the marker, shifted by the
		/// circle's Size or the stick's StrokeThickness, or at the anchor itself when there is no
		/// marker.
		/// </summary>
		private void positionAnnotation(BoundingBox barPlacement, double barLength,
			Annotation annotation, bool dirFlag, FontFamily fontFamily, double fontSize, FontStyle fontStyle, FontWeight fontWeight)
		{
			Point position = new Point();

			if (dirFlag)
			{
				position = this.MapPoint(new Point(annotation.Value, barPlacement.Top));

				if (annotation.AnnotationType != AnnotationType.Empty)
				{
					Scatter scatter = new Scatter();
					scatter.CenterPoint = position;
					scatter.Fill = annotation.Fill;
					scatter.Stroke = annotation.Stroke;
					scatter.StrokeThickness = annotation.StrokeThickness;
					// The circle is offset down by half its Size from the bar's upper edge.
					if (annotation.AnnotationType == AnnotationType.Point)
					{
						scatter.ShapeKind = ScatterType.Circle;
						scatter.SymbolSize = annotation.Size;
						Shape shape = scatter.CreateShape();
						this.positionShape(shape, position.X, position.Y + annotation.Size / 2);
					}
					else if (annotation.AnnotationType == AnnotationType.Stick)
					{
						// A vertical stick as long as the bar is thick crosses the bar; moving it
						// left by half the stroke centres the line on the value.
						scatter.ShapeKind = ScatterType.VertStick;
						scatter.SymbolSize = barLength;
						Shape shape = scatter.CreateShape();
						this.positionShape(shape, position.X - annotation.StrokeThickness / 2, position.Y);
					}
				}
				if (annotation.Label.Length > 0)
				{
					var textBlock = ChartUtilities.CreateLabel(
						annotation.Label, fontFamily, fontSize, fontStyle, fontWeight);
					var labelSize = ChartUtilities.CalculateLabelSize(textBlock);
					// Centres the label across the bar: a 30 pixel thick bar and a 14 pixel tall
					// label give an offset of 8.
					var verticalOffset = ((barLength - labelSize.Height) / 2);

					if (annotation.AnnotationType == AnnotationType.Point)
					{
						this.positionShape(textBlock, position.X + annotation.Size, position.Y + verticalOffset);
						return;
					}
					else if (annotation.AnnotationType == AnnotationType.Stick)
					{
						this.positionShape(textBlock, position.X + annotation.StrokeThickness, position.Y + verticalOffset);
						return;
					}

					// Reached only when the annotation type is neither Point nor Stick, since
					// those cases return above; the label starts at the anchor.
					this.positionShape(textBlock, position.X, position.Y + verticalOffset);
				}
			}
			else
			{
				// Vertical bars mirror the horizontal case: the anchor is on the bar's left edge
				// at the annotation's Value, sticks run horizontally across the bar and labels are
				// centred across its width.
				position = this.MapPoint(new Point(barPlacement.Left, annotation.Value));

				if (annotation.AnnotationType != AnnotationType.Empty)
				{
					Scatter scatter = new Scatter();
					scatter.CenterPoint = position;
					scatter.Fill = annotation.Fill;
					scatter.Stroke = annotation.Stroke;
					scatter.StrokeThickness = annotation.StrokeThickness;
					if (annotation.AnnotationType == AnnotationType.Point)
					{
						scatter.ShapeKind = ScatterType.Circle;
						scatter.SymbolSize = annotation.Size;
						Shape shape = scatter.CreateShape();
						this.positionShape(shape, position.X + annotation.Size / 2, position.Y);
					}
					else if (annotation.AnnotationType == AnnotationType.Stick)
					{
						scatter.ShapeKind = ScatterType.HorStick;
						scatter.SymbolSize = barLength;
						Shape shape = scatter.CreateShape();
						this.positionShape(shape, position.X, position.Y - annotation.StrokeThickness / 2);
					}
				}
				if (annotation.Label.Length > 0)
				{
					var textBlock = ChartUtilities.CreateLabel(
						annotation.Label, fontFamily, fontSize, this.FontStyle, fontWeight);
					var labelSize = ChartUtilities.CalculateLabelSize(textBlock);
					// Example: a bar 40 pixels wide and a label 20 pixels wide give a horizontal
					// offset of 10.
					var horizontalOffset = ((barLength - labelSize.Width) / 2);

					if (annotation.AnnotationType == AnnotationType.Point)
					{
						this.positionShape(textBlock, position.X + horizontalOffset, position.Y + annotation.Size);
						return;
					}
					else if (annotation.AnnotationType == AnnotationType.Stick)
					{
						this.positionShape(textBlock, position.X + horizontalOffset, position.Y + annotation.StrokeThickness);
						return;
					}

					this.positionShape(textBlock, position.X + horizontalOffset, position.Y);
				}
			}
		}

		/// <summary>
		/// Places the label blocks built by rearrangeChartAreaRect, mapping each stored data-space
		/// anchor against the final chart area. Blocks in topLabelBlocks are placed as inner
		/// labels, and those in innerLabelBlocks as top labels.
		/// </summary>
		private void locateBarChartLabels()
		{
			var barSeries = Series.OfType<BarSeries>().ToList();

			foreach (var series in barSeries)
			{
				if (this.chartCanvas == null)
					continue;

				foreach (var textBlock in series.topLabelBlocks)
				{
					var position = (Point)textBlock.Tag;
					position = this.MapPoint(position);

					// In zoom mode an inner label whose anchor falls outside the chart area is not
					// placed.
					if (this.Behavior == Behavior.ZoomChart)
					{
						if (!ChartUtilities.PointWithinRect(this.chartAreaRect, position))
							continue;
					}

					var labelSize = ChartUtilities.CalculateLabelSize(textBlock);

					if (!series.IsHorizontal)
					{
						// Vertical bars turn their inner labels by -90 degrees about the block's
						// own centre, so the text runs along the bar.
						var rotateTrans = new RotateTransform();
						rotateTrans.Angle = -90;
						rotateTrans.CenterX = labelSize.Width / 2;
						rotateTrans.CenterY = labelSize.Height / 2;

						textBlock.RenderTransform = rotateTrans;
					}

					position = ChartUtilities.LocateInnerBarLabel(series.IsHorizontal, position, labelSize);

					this.positionShape(textBlock, position.X, position.Y);
				}

				foreach (var textBlock in series.innerLabelBlocks)
				{
					var position = (Point)textBlock.Tag;
					// The side of zero is worked out again from the stored data-space anchor,
					// before mapping, in the same way as during layout, so the label lands beyond
					// the bar's far end.
					bool distanceFromZero = true;

					if (series.IsHorizontal)
					{
						if ((position.X < this.zeroPosition.X))
							distanceFromZero = false;
					}
					if (!series.IsHorizontal)
					{
						if ((position.Y < this.zeroPosition.Y))
							distanceFromZero = false;
					}

					position = this.MapPoint(position);

					// Only vertical charts drop out-of-area top labels in zoom mode; horizontal
					// top labels are always placed.
					if (this.Behavior == Behavior.ZoomChart &&
						!series.IsHorizontal && !ChartUtilities.PointWithinRect(this.chartAreaRect, position))
						continue;

					var labelSize = ChartUtilities.CalculateLabelSize(textBlock);

					position = ChartUtilities.LocateTopBarLabel(series.IsHorizontal, distanceFromZero,
						series.TopLabelOffset, position, labelSize);

					this.positionShape(textBlock, position.X, position.Y);
				}
			}
		}

		internal override void UpdateSeriesLabels()
		{
			base.UpdateSeriesLabels();

			var barSeries = Series.OfType<BarSeries>().ToList();

			foreach (var series in barSeries)
			{
				this.processSeriesLabelSettings(series);
			}
		}

		/// <summary>
		/// Each label kind is handled only when its type is not Empty. Texts come from the data
		/// source only for CustomText with a data source and a non-empty path; in every other case
		/// the series builds its own texts.
		/// </summary>
		private void processSeriesLabelSettings(BarSeries series)
		{
			if (series.InnerLabelType != LabelType.Empty)
			{
				if (this.DataSource != null && !string.IsNullOrEmpty(series.InnerLabelPath) &&
					series.InnerLabelType == LabelType.CustomText)
					this.dataBindSeriesInnerLabels(series);
				else
					series.BuildInnerLabels();
			}

			if (series.TopLabelType != LabelType.Empty)
			{
				if (this.DataSource != null && !string.IsNullOrEmpty(series.TopLabelPath) &&
					series.TopLabelType == LabelType.CustomText)
					this.dataBindSeriesTopLabels(series);
				else
					series.BuildTopLabels();
			}
		}

		private void dataBindSeriesInnerLabels(BarSeries barInnerLabelSeries)
		{
			// Rebuilds innerLabelTexts with one text per data item, so text k labels the bar for
			// point k.
			barInnerLabelSeries.innerLabelTexts.Clear();

			foreach (var data in this.DataSource)
			{
				barInnerLabelSeries.innerLabelTexts.Add(this.processLabelsFromBarSeries(data, barInnerLabelSeries));
			}
		}

		private string processLabelsFromBarSeries(object data, BarSeries barInnerLabelSeries)
		{
			var labelValue = string.Empty;
			if (data != null && barInnerLabelSeries.InnerLabelPath != null)
			{
				// Looks up the property by name: a missing property uses the item's ToString text,
				// and a null item gives an empty text.
				var propInfo = data.GetType().GetProperty(barInnerLabelSeries.InnerLabelPath);
				if (propInfo != null)
					labelValue = Convert.ToString(propInfo.GetValue(data, null));
				else
					labelValue = data.ToString();
			}

			return labelValue;
		}

		private void dataBindSeriesTopLabels(BarSeries barTopLabelSeries)
		{
			barTopLabelSeries.topLabelTexts.Clear();

			// DataSource is walked through its non-generic enumerator, in the same item order as
			// the loops used for inner labels and progress.
			System.Collections.IEnumerator myEnumerator = this.DataSource.GetEnumerator();
			while (myEnumerator.MoveNext())
				barTopLabelSeries.topLabelTexts.Add(this.processSeriesTopLabelsFromBarSeries(
					myEnumerator.Current, barTopLabelSeries));
		}

		private string processSeriesTopLabelsFromBarSeries(object data, BarSeries barTopLabelSeries)
		{
			var labelValue = string.Empty;
			if (data != null && barTopLabelSeries.TopLabelPath != null)
			{
				// Same lookup as for inner labels, but by TopLabelPath.
				var propInfo = data.GetType().GetProperty(barTopLabelSeries.TopLabelPath);
				if (propInfo != null)
					labelValue = Convert.ToString(propInfo.GetValue(data, null));
				else
					labelValue = data.ToString();
			}

			return labelValue;
		}

		/// <summary>
		/// Outside the stacked cases, the last entry of values is taken as the maximum, so values
		/// must be in ascending order. For a horizontal stack on the X axis, or a vertical stack on
		/// the Y axis, the maximum is instead the largest stack total across category indexes.
		/// </summary>
		internal override double GetMaximumValue(List<double> values, AxisId axis)
		{
			if (values.Count == 0)
				return 0;

			if (this.Series.Count == 0)
				return 0;

			if (axis == AxisId.XAxis && this.FirstSeriesBarType == BarType.HorizontalStack)
			{
				// min holds the largest stack total found so far.
				double min = double.NegativeInfinity;
				int size = 0;
				// When the largest value is positive, only positive parts are added to each stack;
				// otherwise all parts are. Example: two series with 3 and -2 at index 0 and 4 and
				// 5 at index 1 give totals 3 and 9, so 9 is returned.
				bool increase = values[values.Count - 1] > 0;

				foreach (AxesSeries series in Series)
				{
					if (series.xCrdRelativeToAxes.Count > size)
						size = series.xCrdRelativeToAxes.Count;
				}

				// Series shorter than size contribute nothing at the missing indexes.
				for (int i = 0; i < size; i++)
				{
					double stack = 0;
					foreach (AxesSeries series in Series)
					{
						if (series.xCrdRelativeToAxes.Count > i)
						{
							if ((increase && series.xCrdRelativeToAxes[i] > 0) || !increase)
								stack += series.xCrdRelativeToAxes[i];
						}
					}

					if (min < stack)
						min = stack;
				}

				return min;
			}
			else if (axis == AxisId.YAxis)
			{
				if (this.FirstSeriesBarType == BarType.VerticalStack)
				{
					// Same stack total as the X branch, over the Y coordinates of a vertical
					// stack.
					double max = double.NegativeInfinity;
					int size = 0;
					bool increase = values[values.Count - 1] > 0;

					foreach (AxesSeries series in Series)
					{
						if (series.yCrdRelativeToAxes.Count > size)
							size = series.yCrdRelativeToAxes.Count;
					}

					for (int i = 0; i < size; i++)
					{
						double sum = 0;
						foreach (AxesSeries series in Series)
						{
							if (series.yCrdRelativeToAxes.Count > i)
							{
								if ((increase && series.yCrdRelativeToAxes[i] > 0) || !increase)
									sum += series.yCrdRelativeToAxes[i];
							}
						}

						if (max < sum)
							max = sum;
					}

					return max;
				}
			}

			return values[values.Count - 1];
		}

		/// <summary>
		/// Mirrors GetMaximumValue: the first entry is the minimum unless the first series is a
		/// stack on the matching axis, in which case the smallest stack total is returned.
		/// </summary>
		internal override double GetMinimumValue(List<double> values, AxisId axis)
		{
			if (values.Count == 0)
				return 0;

			if (this.Series.Count == 0)
				return 0;

			if (axis == AxisId.XAxis)
			{
				if (this.FirstSeriesBarType == BarType.HorizontalStack)
				{
					double max = double.PositiveInfinity;
					int size = 0;
					// When the smallest value is negative, only negative parts are summed.
					// Example: 3 and -2 at index 0 and -4 and 5 at index 1 give totals -2 and -4,
					// so -4 is returned. With no negative values, all parts are summed.
					bool increase = values[0] < 0;

					foreach (AxesSeries series in Series)
					{
						if (series.xCrdRelativeToAxes.Count > size)
							size = series.xCrdRelativeToAxes.Count;
					}

					for (int i = 0; i < size; i++)
					{
						double sum = 0;
						foreach (AxesSeries series in Series)
						{
							if (series.xCrdRelativeToAxes.Count > i)
							{
								if ((increase && series.xCrdRelativeToAxes[i] < 0) || !increase)
									sum += series.xCrdRelativeToAxes[i];
							}
						}

						if (max > sum)
							max = sum;
					}

					return max;
				}
			}

			if (axis == AxisId.YAxis)
			{
				if (this.FirstSeriesBarType == BarType.VerticalStack)
				{
					double max = double.PositiveInfinity;
					int size = 0;
					// Same rule for vertical stacks on the Y axis.
					bool increase = values[0] < 0;

					foreach (AxesSeries series in Series)
					{
						if (series.yCrdRelativeToAxes.Count > size)
							size = series.yCrdRelativeToAxes.Count;
					}

					for (int i = 0; i < size; i++)
					{
						double sum = 0;
						foreach (AxesSeries series in Series)
						{
							if (series.yCrdRelativeToAxes.Count > i)
							{
								if ((increase && series.yCrdRelativeToAxes[i] < 0) || !increase)
									sum += series.yCrdRelativeToAxes[i];
							}
						}

						if (max > sum)
							max = sum;
					}

					return max;
				}
			}

			return values[0];
		}

		/// <summary>
		/// Builds the data-space BoundingBox of every point into each series' dataPoints, following
		/// the first series' bar type for all series, and sets each series' Index. Categories are
		/// spaced by the axis ActualInterval, and each group is centred half an interval before the
		/// point's coordinate. Every series is cast to BarSeries, and only points present in both
		/// coordinate lists get a box.
		/// </summary>
		private void updateZeroAxesPosition()
		{
			int series_index = 0;
			var series_num = Series.Count;
			List<Point> seriesSum = new List<Point>();

			if (series_num < 1)
				return;

			BarSeries barSeries = this.Series[0] as BarSeries;

			switch (this.FirstSeriesBarType)
			{
				case BarType.Vertical:
					if (series_num == 1)
					{
						// A lone vertical series ignores SeriesWidth. Example: x 3, interval 1 and
						// BarWidth 0.6 give width 0.6 and Left 3 - 0.5 - 0.3 = 2.2, so the bar
						// spans 2.2 to 2.8 around 2.5.
						var default_width = barSeries.BarWidth * XAxisSettings.ActualInterval;
						
						barSeries.Index = series_index;
						barSeries.dataPoints.Clear();
						
						int count = Math.Min(barSeries.xCrdRelativeToAxes.Count, barSeries.yCrdRelativeToAxes.Count);
						for (int i = 0; i < count; i++)
						{
							BoundingBox placement = new BoundingBox();
							double y = barSeries.yCrdRelativeToAxes[i];
							double x = barSeries.xCrdRelativeToAxes[i];
							double xOffset = x - XAxisSettings.ActualInterval / 2;
							xOffset -= default_width / 2;
							placement.Left = xOffset;

							// A positive bar hangs down from y to the zero position; a zero or
							// negative bar hangs down from the zero position to y. With zero at 0
							// and y = -4, Top is 0 and Height is 4.
							if (y <= 0)
								placement.Top = this.zeroPosition.Y;
							else
								placement.Top = y;

							placement.Width = default_width;
							placement.Height = Math.Abs(y - this.zeroPosition.Y);

							barSeries.dataPoints.Add(placement);
						}

						return;
					}

					// Side-by-side bars share SeriesWidth of an interval, one equal slot per
					// series, and each bar fills BarWidth of its slot, centred in it. Example:
					// SeriesWidth 0.8, interval 1, two series and BarWidth 0.5 give slots of 0.4,
					// bars of 0.2 and an offset of 0.1. At x 3, series 0 starts at 2.2 and series
					// 1 at 2.6.
					double full_width = SeriesWidth * XAxisSettings.ActualInterval;
					double bar_part = full_width / series_num;

					foreach (BarSeries barserie in Series)
					{
						barserie.Index = series_index;
						barserie.dataPoints.Clear();

						double current_width = barserie.BarWidth * bar_part;

						int size = Math.Min(barserie.xCrdRelativeToAxes.Count, barserie.yCrdRelativeToAxes.Count);
						for (int i = 0; i < size; i++)
						{
							BoundingBox placement = new BoundingBox();

							double x = barserie.xCrdRelativeToAxes[i];
							double y = barserie.yCrdRelativeToAxes[i];
							double centerOffset = (bar_part - current_width) / 2;
							double xOffset = x - XAxisSettings.ActualInterval / 2;
							double left = xOffset - full_width / 2 + centerOffset + barserie.Index * bar_part;
							placement.Left = left;

							if (y <= 0)
								placement.Top = this.zeroPosition.Y;
							else
								placement.Top = y;

							placement.Width = current_width;
							placement.Height = Math.Abs(y - this.zeroPosition.Y);

							barserie.dataPoints.Add(placement);
						}

						series_index++;
					}
					break;
				case BarType.VerticalOverlay:
					foreach (BarSeries barserie in Series)
					{
						barserie.Index = series_index++;
						barserie.dataPoints.Clear();

						// Overlaid bars share one centre, and each later series is half as wide as
						// the one before: BarWidth 0.8 over an interval of 1 gives 0.8, 0.4 and
						// 0.2 for the first three series.
						var default_width = barserie.BarWidth * XAxisSettings.ActualInterval;
						default_width /= Math.Pow(2, barserie.Index);


						int size = Math.Min(barserie.xCrdRelativeToAxes.Count, barserie.yCrdRelativeToAxes.Count);
						for (int i = 0; i < size; i++)
						{
							BoundingBox placement = new BoundingBox();

							double y = barserie.yCrdRelativeToAxes[i];
							double x = barserie.xCrdRelativeToAxes[i];
							double xOffset = x - XAxisSettings.ActualInterval / 2;

							placement.Left = xOffset - default_width / 2;

							if (y <= 0)
								placement.Top = this.zeroPosition.Y;
							else
								placement.Top = y;

							placement.Width = default_width;
							placement.Height = Math.Abs(y - this.zeroPosition.Y);

							barserie.dataPoints.Add(placement);
						}
					}

					break;
				case BarType.VerticalStack:
					{
						// Stacked bars all take SeriesWidth of an interval and ignore BarWidth.
						// accumulatedy[i] holds the sum of the y values of all earlier series at
						// index i; seriesSum carries the previous series' point so it can be added
						// before being overwritten.
						var fullRectWidth = SeriesWidth * XAxisSettings.ActualInterval;

						int maxNumya = 0;
						foreach (BarSeries barS in this.Series)
						{
							if (barS.yCrdRelativeToAxes.Count > maxNumya)
								maxNumya = barS.yCrdRelativeToAxes.Count;
						}
						double[] accumulatedy = new double[maxNumya];

						foreach (BarSeries barserie in Series)
						{
							barserie.Index = series_index;
							barserie.dataPoints.Clear();

							int counter = Math.Min(barserie.xCrdRelativeToAxes.Count, barserie.yCrdRelativeToAxes.Count);
							for (int i = 0; i < counter; i++)
							{
								BoundingBox placement = new BoundingBox();
								placement.Width = fullRectWidth;

								if (seriesSum.Count > i)
									accumulatedy[i] += seriesSum[i].Y;
								else
									seriesSum.Add(new Point());

								var y = barserie.yCrdRelativeToAxes[i];
								var x = barserie.xCrdRelativeToAxes[i];
								seriesSum[i] = new Point(x, y);
								var xOffset = x - XAxisSettings.ActualInterval / 2;
								placement.Left = xOffset - fullRectWidth / 2;

								// The box depends on the signs of the running total and of y.
								// Example with zero at 0: series 0 with y 3 gets Top 3 and Height
								// 3. Series 1 with y 2 then finds a total of 3 and gets Top 5 and
								// Height 2, directly above it.
								if (accumulatedy[i] <= 0 && y < 0)
								{
									placement.Top = accumulatedy[i];
									placement.Height = Math.Abs(y);
								}
								else if (accumulatedy[i] <= 0 && y > 0)
								{
									placement.Top = y;
									placement.Height = y - accumulatedy[i];
								}
								else
								{
									placement.Top = accumulatedy[i] + y;
									placement.Height = y;
								}
								// For the first series the height is measured against the zero
								// position, which leaves it unchanged when zero sits at 0.
								if (series_index == 0)
								{
									var height = Math.Abs(placement.Height - this.zeroPosition.Y);
									placement.Height = height;
								}
								barserie.dataPoints.Add(placement);
							}
							series_index++;
						}
						break;
					}
				case BarType.Horizontal:
					if (series_num == 1)
					{
						// A lone horizontal series gets Index 1 and ignores SeriesWidth. Top is
						// the upper edge in data terms: y 2, interval 1 and BarWidth 0.6 give Top
						// 1.8, so the bar spans 1.2 to 1.8 around 1.5.
						var default_height = barSeries.BarWidth * YAxisSettings.ActualInterval;
						barSeries.Index = 1;
						barSeries.dataPoints.Clear();

						int count = Math.Min(barSeries.xCrdRelativeToAxes.Count, barSeries.yCrdRelativeToAxes.Count);
						for (int i = 0; i < count; i++)
						{
							BoundingBox placement = new BoundingBox();
							double x = barSeries.xCrdRelativeToAxes[i];
							double y = barSeries.yCrdRelativeToAxes[i];
							double yOffset = y - YAxisSettings.ActualInterval / 2;
							placement.Top = yOffset + default_height / 2;

							// Positive bars start at the zero position and run right to x; zero or
							// negative bars start at x and run to zero.
							if (x > 0)
								placement.Left = this.zeroPosition.X;
							else
								placement.Left = x;

							placement.Width = Math.Abs(x - this.zeroPosition.X);
							placement.Height = default_height;

							barSeries.dataPoints.Add(placement);
						}

						return;
					}

					// Series fill equal slots from the top of the group down, so series 0 is
					// highest. Example: SeriesWidth 0.8, two series, BarWidth 0.5 and y 2 give
					// slots of 0.4, bars of 0.2, and Tops of 1.8 and 1.4.
					full_width = SeriesWidth * YAxisSettings.ActualInterval;
					var separate_height = full_width / series_num;

					foreach (BarSeries barserie in Series)
					{
						barserie.Index = series_index;
						barserie.dataPoints.Clear();

						int count = Math.Min(barserie.xCrdRelativeToAxes.Count, barserie.yCrdRelativeToAxes.Count);
						var h = barserie.BarWidth * separate_height;
						double rectHeightOffset = (separate_height - h) / 2;

						for (int i = 0; i < count; i++)
						{
							BoundingBox placement = new BoundingBox();

							double x = barserie.xCrdRelativeToAxes[i];
							double y = barserie.yCrdRelativeToAxes[i];
							double yOffset = y - YAxisSettings.ActualInterval / 2;

							placement.Height = h;
							placement.Top = yOffset + full_width / 2 - rectHeightOffset - barserie.Index * separate_height;

							if (x > 0)
								placement.Left = this.zeroPosition.X;
							else
								placement.Left = x;

							placement.Width = Math.Abs(x - this.zeroPosition.X);

							barserie.dataPoints.Add(placement);
						}
						series_index++;
					}
					break;
				case BarType.HorizontalOverlay:
					foreach (BarSeries barserie in Series)
					{
						barserie.Index = series_index++;
						barserie.dataPoints.Clear();

						// As in the vertical overlay, each later series is half as tall, and all
						// share one centre.
						var default_height = barserie.BarWidth * YAxisSettings.ActualInterval;
						default_height /= Math.Pow(2, barserie.Index);

						int count = Math.Min(barserie.xCrdRelativeToAxes.Count, barserie.yCrdRelativeToAxes.Count);
						for (int i = 0; i < count; i++)
						{
							BoundingBox placement = new BoundingBox();

							double x = barserie.xCrdRelativeToAxes[i];
							double y = barserie.yCrdRelativeToAxes[i];
							double yOffset = y - YAxisSettings.ActualInterval / 2;

							placement.Top = yOffset + default_height / 2;
							placement.Height = default_height;

							if (x > 0)
								placement.Left = this.zeroPosition.X;
							else
								placement.Left = x;

							placement.Width = Math.Abs(x - this.zeroPosition.X);

							barserie.dataPoints.Add(placement);
						}
					}

					break;
				case BarType.HorizontalStack:
					// Horizontal stacks take SeriesWidth of a Y interval as their height.
					// accumulatedx[i] sums the x values of earlier series at index i, fed through
					// seriesSum as in the vertical stack.
					full_width = SeriesWidth * YAxisSettings.ActualInterval;
					int maxNumxa = 0;
					foreach (BarSeries barSer in Series)
					{
						if (barSer.xCrdRelativeToAxes.Count > maxNumxa)
							maxNumxa = barSer.xCrdRelativeToAxes.Count;
					}
					double[] accumulatedx = new double[maxNumxa];

					foreach (BarSeries barserie in Series)
					{
						barserie.Index = series_index;
						barserie.dataPoints.Clear();

						int count = Math.Min(barserie.xCrdRelativeToAxes.Count, barserie.yCrdRelativeToAxes.Count);
						for (int i = 0; i < count; i++)
						{
							BoundingBox placement = new BoundingBox();
							if (seriesSum.Count > i)
								accumulatedx[i] += seriesSum[i].X;
							else
								seriesSum.Add(new Point());

							var x = barserie.xCrdRelativeToAxes[i];
							var y = barserie.yCrdRelativeToAxes[i];
							seriesSum[i] = new Point(x, y);
							var yOffset = y - YAxisSettings.ActualInterval / 2;
							placement.Top = yOffset + full_width / 2;
							placement.Height = full_width;

							// With zero at 0, series 0 with x 3 gets Left 0 and Width 3, and
							// series 1 with x 2 then gets Left 3 and Width 2. A negative part on a
							// non-positive total extends further left of it.
							if (accumulatedx[i] <= 0 && x < 0)
							{
								placement.Left = accumulatedx[i] + x;
								placement.Width = Math.Abs(x);
							}
							else if (accumulatedx[i] < 0 && x > 0)
							{
								placement.Left = accumulatedx[i];
								placement.Width = x - accumulatedx[i];
							}
							else
							{
								placement.Left = accumulatedx[i];
								placement.Width = x;
							}

							if (series_index == 0)
							{
								var width = Math.Abs(placement.Width - this.zeroPosition.X);
								placement.Width = width;
							}

							barserie.dataPoints.Add(placement);
						}
						series_index++;
					}
					break;
			}
		}

		internal override void CreateAxisLabels(AxisId axis)
		{
			// Only category axes get one label per bar position; value axes keep the labels made
			// by the base class.
			if (!IsCategoryAxis(axis))
			{
				base.CreateAxisLabels(axis);
				return;
			}

			// The first AxesSeries supplies the coordinates; with none, no category labels are
			// made.
			AxesSeries series = null;
			foreach (var chartSeries in Series)
			{
				if (chartSeries is AxesSeries)
				{
					series = chartSeries as AxesSeries;
					break;
				}
			}

			if (series == null)
				return;

			if (axis == AxisId.XAxis)
			{
				XaxisLabels.Clear();
				// Each label is placed half a splitter step before its coordinate, in line with
				// bar groups centred half an interval before their point. Example: splitters 0, 1,
				// 2 and coordinate 3 put the label at 2.5. With fewer than two splitters, the zero
				// position's X is used as the step.
				double xBarWidth = zeroPosition.X;
				if (splitterXAxisValues.Count > 1)
				{
					xBarWidth = splitterXAxisValues[1] - splitterXAxisValues[0];
				}
				for (int i = 0; i < series.xCrdRelativeToAxes.Count; i++)
				{
					// Label creation stops at the first index that has no label text.
					if (i >= xLabels.Count)
						return;

					// When zooming a vertical chart, coordinates outside the first and last
					// splitter values get no label.
					if (Behavior == Behavior.ZoomChart && !isHorizontal &&
						(series.xCrdRelativeToAxes[i] < splitterXAxisValues[0] ||
						series.xCrdRelativeToAxes[i] > splitterXAxisValues[splitterXAxisValues.Count - 1]))
						continue;

					RotatedLabel xaxisLabel = ChartUtilities.CreateRotatedLabel(xLabels[i].ToString(), XAxisSettings.LabelFontFamily, XAxisSettings.LabelFontSize, XAxisSettings.LabelFontStyle, XAxisSettings.LabelFontWeight, GetRotationAngle(XAxisSettings));
					xaxisLabel.Tag = new Point(series.xCrdRelativeToAxes[i] - xBarWidth / 2, zeroPosition.Y);
					XaxisLabels.Add(xaxisLabel);
				}
			}
			else if (axis == AxisId.YAxis)
			{
				YaxisLabels.Clear();
				// Y labels use a zero step when there are fewer than two splitters, so they sit on
				// the coordinate itself.
				double yBarWidth = 0d;
				if (splitterYAxisValues.Count > 1)
				{
					yBarWidth = splitterYAxisValues[1] - splitterYAxisValues[0];
				}
				for (int i = 0; i < series.yCrdRelativeToAxes.Count; i++)
				{
					if (i >= yLabels.Count)
						return;

					var yString = yLabels[i].ToString();
					var yaxisLabel = ChartUtilities.CreateRotatedLabel(yString, YAxisSettings.LabelFontFamily, YAxisSettings.LabelFontSize, YAxisSettings.LabelFontStyle, YAxisSettings.LabelFontWeight, GetRotationAngle(YAxisSettings));
					yaxisLabel.Tag = new Point(zeroPosition.X, series.yCrdRelativeToAxes[i] - yBarWidth / 2);
					YaxisLabels.Add(yaxisLabel);
				}
			}
			else if (axis == AxisId.Y2Axis)
			{
				Y2axisLabels.Clear();
				double y2BarWidth = 0d;
				if (splitterYAxis2Values.Count > 1)
				{
					y2BarWidth = splitterYAxis2Values[1] - splitterYAxis2Values[0];
				}

				// The Y2 axis uses the series' own Y2 coordinates when it has any, and its Y
				// coordinates otherwise.
				List<double> aPoints = new List<double>(); 
				if (series.y2CrdRelativeToAxes.Count > 0)
					aPoints = series.y2CrdRelativeToAxes;     
				else
					aPoints = series.yCrdRelativeToAxes;

				for (int i = 0; i < aPoints.Count; i++)
				{
					if (i >= y2Labels.Count)
						return;

					var yString = y2Labels[i].ToString();
					var yaxisLabel = ChartUtilities.CreateRotatedLabel(yString, Y2AxisSettings.LabelFontFamily, Y2AxisSettings.LabelFontSize, Y2AxisSettings.LabelFontStyle, Y2AxisSettings.LabelFontWeight, GetRotationAngle(Y2AxisSettings));
					yaxisLabel.Tag = new Point(zeroY2Position.X, aPoints[i] - y2BarWidth / 2);
					Y2axisLabels.Add(yaxisLabel);
				}
			}
			else
			{
				// Works like the X branch but reads xCoordinatesArray and the X2 splitters and
				// zero position.
				X2axisLabels.Clear();

				double xBarWidth = zeroX2Position.X;
				if (splitterX2AxisValues.Count > 1)
				{
					xBarWidth = splitterX2AxisValues[1] - splitterX2AxisValues[0];
				}
				for (int i = 0; i < series.xCoordinatesArray.Count; i++)
				{
					if (i >= x2Labels.Count)
						return;

					if (Behavior == Behavior.ZoomChart && !isHorizontal &&
						(series.xCoordinatesArray[i] < splitterX2AxisValues[0] ||
						series.xCoordinatesArray[i] > splitterX2AxisValues[splitterX2AxisValues.Count - 1]))
						continue;

					RotatedLabel xaxisLabel = ChartUtilities.CreateRotatedLabel(x2Labels[i].ToString(), X2AxisSettings.LabelFontFamily, X2AxisSettings.LabelFontSize, X2AxisSettings.LabelFontStyle, X2AxisSettings.LabelFontWeight, GetRotationAngle(X2AxisSettings));
					xaxisLabel.Tag = new Point(series.xCoordinatesArray[i] - xBarWidth / 2, zeroX2Position.Y);
					X2axisLabels.Add(xaxisLabel);
				}
			}
		}

		internal BarType FirstSeriesBarType
		{
			// Bar type of the first series, which decides the layout of all series; an empty chart
			// counts as Vertical.
			get
			{
				if (this.Series.Count > 0)
				{
					BarSeries barSeries = this.Series[0] as BarSeries;
					return barSeries.BarType;
				}

				return BarType.Vertical;
			}
		}

		internal override bool IsHorizontal()
		{
			// Looks at the first BarSeries found in Series; with none, the chart is treated as
			// vertical.
			var barSeries = Series.OfType<BarSeries>().ToList();

			if (barSeries.Count > 0)
			{
				BarSeries firstSeries = barSeries[0];
				if (firstSeries.BarType == BarType.Horizontal || firstSeries.BarType == BarType.HorizontalOverlay || firstSeries.BarType == BarType.HorizontalStack)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Bars are placed one category a step along X, or along Y for horizontal bars.
		/// </summary>
		internal override bool IsCategoryAxis(AxisId axis)
		{
			// Example: for a vertical chart isHorizontal is false, so X and X2 give true and the Y
			// axes give false; a horizontal chart gives the reverse.
			return (axis == AxisId.XAxis || axis == AxisId.X2Axis) != this.isHorizontal;
		}

		internal override bool HasBarAt(Point point)
		{
			if (this.findBar(point) != null)
				return true;

			return false;
		}

		/// <summary>
		/// Hit-tests only the bars of the last render and only near each bar's far end. The point
		/// must lie within PointAreaRadius of the end edge and within the bar's extent widened by
		/// the same radius. The first match in series-then-bar order is returned. The out indexes
		/// give the match's position in the BarSeries list and in that series' bars list; after a
		/// miss they hold the last pair tried, or -1 when there were no bars.
		/// </summary>
		private Bar findBar(Point point, out int seriesIndex, out int barIndex)
		{
			barIndex = -1;
			seriesIndex = -1;

			var barSeries = Series.OfType<BarSeries>().ToList();

			for (int i = 0; i < barSeries.Count; i++)
			{
				BarSeries series = barSeries[i];
				for (int j = 0; j < series.bars.Count; j++)
				{
					Bar bar = series.bars[j];
					seriesIndex = i;
					barIndex = j;

					Rect rect = bar.Rect;
					if (this.isHorizontal)
					{
						// The side test compares the data-space Left with 0, not with the zero
						// position, and a negative bar ends at its left edge. Example with radius
						// 5: a positive bar with pixel Left 100 and Width 50 is hit for X strictly
						// between 145 and 155.
						if (bar.Placement.Left < 0)
						{
							if (rect.Top - PointAreaRadius < point.Y &&
								rect.Top + rect.Height + PointAreaRadius > point.Y &&
								rect.Left - PointAreaRadius < point.X &&
								rect.Left + PointAreaRadius > point.X)
								return bar;
						}
						else if (rect.Top - PointAreaRadius < point.Y &&
							rect.Top + rect.Height + PointAreaRadius > point.Y &&
							rect.Left + rect.Width - PointAreaRadius < point.X &&
							rect.Left + rect.Width + PointAreaRadius > point.X)
							return bar;
					}
					else if (bar.Placement.Top > 0)
					{
						// A vertical bar with a positive Top ends at its upper pixel edge,
						// otherwise at its bottom edge; the band spans the bar's width plus the
						// radius on each side.
						if (rect.Left - PointAreaRadius < point.X &&
							rect.Right + PointAreaRadius > point.X &&
							rect.Top - PointAreaRadius < point.Y &&
							rect.Top + PointAreaRadius > point.Y)
							return bar;
					}
					else if (rect.Left - PointAreaRadius < point.X &&
						rect.Right + PointAreaRadius > point.X &&
						rect.Bottom - PointAreaRadius < point.Y &&
						rect.Bottom + PointAreaRadius > point.Y)
						return bar;
				}
			}

			return null;
		}

		private Bar findBar(Point point)
		{
			int seriesIndex, barIndex;
			return this.findBar(point, out seriesIndex, out barIndex);
		}

		internal override Point? GetBarBottomAnchor(Point point)
		{
			// Returns the first corner of the bar's far edge: its lower corner for horizontal bars
			// and its left corner for vertical ones. Returns null when no bar is hit.
			Bar bar = this.findBar(point);
			if (bar != null)
			{
				Rect rect = bar.Rect;
				if (this.isHorizontal)
				{
					if (bar.Placement.Left < 0)
						return new Point(rect.Left, rect.Top + rect.Height);

					return new Point(rect.Left + rect.Width, rect.Top + rect.Height);
				}

				if (bar.Placement.Top > 0)
					return new Point(rect.Left, rect.Top);

				return new Point(rect.Left, rect.Bottom);
			}

			return null;
		}

		internal override Point? GetBarTopAnchor(Point point)
		{
			// Returns the other corner of the same far edge: the upper corner for horizontal bars
			// and the right corner for vertical ones.
			Bar bar = this.findBar(point);
			if (bar != null)
			{
				Rect rect = bar.Rect;
				if (this.isHorizontal)
				{
					if (bar.Placement.Left < 0)
						return new Point(rect.Left, rect.Top);

					return new Point(rect.Left + rect.Width, rect.Top);
				}

				if (bar.Placement.Top > 0)
					return new Point(rect.Right, rect.Top);

				return new Point(rect.Right, rect.Bottom);
			}

			return null;
		}

		/// <summary>
		/// Dragging writes the unmapped coordinate back to the data: XData for horizontal charts,
		/// YData for vertical ones. seriesIndex comes from findBar over the same BarSeries list, and
		/// the bar's BarIndex is its data index even when earlier bars were skipped.
		/// </summary>
		internal override void MoveBarValue(Point from, Point to)
		{
			int seriesIndex, barIndex;
			Bar bar = this.findBar(from, out seriesIndex, out barIndex);
			if (bar != null)
			{
				var barSeries = Series.OfType<BarSeries>().ToList();

				if (this.isHorizontal)
				{
					// UnmapX turns the pixel X back into a data value, which replaces the bar's X
					// data; its Y data stays as it was.
					double xValue = this.UnmapX(to.X);
					BarSeries horizontalSeries = barSeries[seriesIndex];
					horizontalSeries.XData[bar.BarIndex] = xValue;
					return;
				}

				// Vertical charts replace only the Y value of the dragged bar.
				double yValue = this.UnmapY(to.Y);
				BarSeries verticalSeries = barSeries[seriesIndex];
				verticalSeries.YData[bar.BarIndex] = yValue;
			}
		}
	}
}
