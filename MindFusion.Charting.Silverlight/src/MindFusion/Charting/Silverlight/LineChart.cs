/*
 * Lays out and draws line, area and stacked area series on a Silverlight canvas, and answers mouse
 * queries against the drawn points. A layout pass runs RefreshSeriesLayout, which fills each
 * series' DataPoints, ScatterPoints, Scatters and LabelBlocks from its value lists and then
 * resizes the plot rectangle so labels fit. A render pass runs RenderContent, which maps those
 * points to the screen, adds the shapes to canvMain and stores the screen points in LinePoints.
 * The hit-test and drag methods read LinePoints, so they only see what the last render produced.
 * Stacked area charts bypass the per-series filling and build every series at once, because each
 * series rests on the running totals of the ones before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Collections;
using App.Charts;

namespace MindFusion.Charting.Silverlight
{
    /// <summary>
    /// Represents a line chart.
    /// </summary>
    public class LineChart : AxesChart
	{
		/// <summary>
		/// Creates a new LineChart instance.
		/// </summary>
        public LineChart()
		{
		}

		internal override void RefreshSeriesLayout()
		{
			// The base layout runs first so that currRect, the axis origins and the transforms
			// used below are current. FitPlotBoundsToLabels must come last because it measures the
			// LabelBlocks that UpdateDataSeriesData creates.
			base.RefreshSeriesLayout();
			UpdateDataSeriesData();
			FitPlotBoundsToLabels();
		}

		/// <summary>
		/// Picks how point data is built from the LineType of the first series. If that series is a
		/// stacked area, every series is built as a stack, whatever its own LineType. Otherwise
		/// each series is filled by itself, with k passed as its index.
		/// </summary>
		private void UpdateDataSeriesData()
		{
			if (Series.Count > 0)
			{
				LineSeries tempStackSeries = Series[0] as LineSeries;
				//we have area2dstack - we have to approach this differently
                if (tempStackSeries.LineType == LineType.Area2DStack)
				{
					UpdateStackedSeries();
					return;
				}

				//get data that are to be used for curr x and y values
				int k = 0;
				foreach (LineSeries s in Series)
				{
					// Coordinates is set to the series' own axis pair here and later used to map
					// the area baseline points.
					s.Coordinates = s.ActiveAxes;
					if (s.LineType == LineType.Area2D)
					{
						// Area series also receive two baseline points that close the filled
						// shape.
						FillDataXYDG_x(k);
					} 
					else if (s.LineType == LineType.Line || !s.HasNoScatter)
					{
						// A series whose type is neither Area2D nor Line and that has no scatters
						// keeps the DataPoints from an earlier pass.
						FillDataOtherseries(k);
					}
					k++;
				}
			}
		}

        internal override void RenderContent()
        {
            // Nothing can be drawn before the main canvas exists.
            if (canvMain == null)
                return;
			base.RenderContent();
			// Series are placed before labels, and RenderContent then finishes with
			// CompleteRendering.
			UpdateSeriesLayout();
			UpdateLabelsLayout();
			CompleteRendering();
		}

		/// <summary>
		/// For each series, builds a Line from its stroke settings, maps its points to screen space
		/// and adds the resulting shape to canvMain. It then positions the scatter symbols. The
		/// screen points are stored in series.LinePoints, which the hit-test and drag methods
		/// search later.
		/// </summary>
		private void UpdateSeriesLayout()
        {
            int i = 0;
            while (i < Series.Count)
            {
                LineSeries series = Series[i] as LineSeries;

                Line line = new Line();
                line.Stroke = series.GetStroke(0);
                line.Fill = series.GetFill(0);
                line.StrokeThickness = series.StrokeThickness;
                line.LineStrokeDashArray = series.StrokeDashArray;
                line.LineStrokeDashCap = series.StrokeDashCap;
                line.LineStrokeDashOffset = series.StrokeDashOffset;
                line.LineStrokeEndLineCap = series.StrokeEndLineCap;
                line.LineStrokeLineJoin = series.StrokeLineJoin;
                line.LineStrokeMiterLimit = series.StrokeMiterLimit;
                line.LineStrokeStartLineCap = series.StrokeStartLineCap;
                line.SeriesOrdinal = i;
                // Data points come first and baseline (scatter) points follow, so an area outline
                // runs along the data from left to right and returns along the baseline from right
                // to left.
                PointCollection lineData = new PointCollection();
                foreach (Point drpt in series.DataPoints)
                {
                    // Data points are mapped with the series' axis pair, and scatter points (the
                    // area baseline) with series.Coordinates, the same pair handed on at layout.
                    lineData.Add(TransformPoint(drpt, series.ActiveAxes));
                }
                foreach (Point drptcc in series.ScatterPoints)
                {
                    lineData.Add(TransformPoint(drptcc, series.Coordinates));
                }
                // LineData keeps the untransformed data values and ScreenData keeps the mapped
                // ones, so the Line carries both.
                line.LineData = new PointCollection();
                foreach (Point pt in series.DataPoints)
                {
                    line.LineData.Add(pt);
                }
                line.ScreenData = lineData;
                line.LineType = series.LineType;
                series.LinePoints = lineData;

                //create path designating line
                if (series.LineType != LineType.None)
                {
                    // A series with LineType.None draws no line shape, but its scatters below are
                    // still placed.
                    Shape lineShape = line.CreateShape();
                    lineShape.Effect = series.Effect;
                    //stacked areas have to get z index right
                    if (series.LineType == LineType.Area2DStack)
                        Canvas.SetZIndex(lineShape, Series.Count - i);
                    if (Behavior == Behavior.ZoomChart)
                    {
                        // When zooming, the line is clipped to the plot rectangle so segments
                        // outside the visible range are cut off.
                        RectangleGeometry rectGeom = new RectangleGeometry();
                        rectGeom.Rect = currRect;
                        lineShape.Clip = rectGeom;
                        canvMain.Children.Add(lineShape);
                    }
                    else
                        canvMain.Children.Add(lineShape);
                }

                //draw the scatters for this line
                if (!series.HasNoScatter)
                {
                    for (int k = 0; k < series.Scatters.Count; k++)
                    {
                        Scatter scatter = series.Scatters[k];
                        Shape scatterShape = scatter.CreateShape();
                        scatter.PointIndex = k;
                        scatter.SeriesOrdinal = i;
                        scatterShape.Effect = series.Effect;
                        if (series.LineType == LineType.Area2DStack)
                            Canvas.SetZIndex(scatterShape, Series.Count - i + Series.Count);
                        Point newScatterCenter = TransformPoint(scatter.Center, series.ActiveAxes);
                        if (Behavior == Behavior.ZoomChart)
                        {
                            RectangleGeometry rectGeom = new RectangleGeometry();
                            rectGeom.Rect = currRect;
                            // When zooming, a scatter whose center falls outside currRect is not
                            // repositioned.
                            if (ChartUtilities.PointWithinRect(currRect, newScatterCenter))
                            {
                                UpdateVisualChildPositionOnCanvas(scatterShape, newScatterCenter.X, newScatterCenter.Y);
                            }
                        }
                        else
                        {
                            UpdateVisualChildPositionOnCanvas(scatterShape, newScatterCenter.X, newScatterCenter.Y);
                        }
                    }
                }

                i++;
            }
		}

		/// <summary>
		/// Places each label centered horizontally over its data point and just above it. The point
		/// is read from the label's Tag, which was set when the label was created.
		/// </summary>
		private void UpdateLabelsLayout()
		{
            //
            //  draw labels
            //

            for (int i = 0; i < Series.Count; i++)
            {
                LineSeries series = Series[i] as LineSeries;

                foreach (TextBlock pt in series.LabelBlocks)
                {
                    pt.Effect = series.Effect;
                    if (series.LineType == LineType.Area2DStack)
                        Canvas.SetZIndex(pt, Series.Count - i + Series.Count);
                    Point loc = TransformPoint((Point)pt.Tag, series.ActiveAxes);
                    Size labelSize = ChartUtilities.CalculateLabelSize(pt);
                    // Example: a label 40 wide and 12 high on a point mapped to (100, 200) is
                    // placed at (80, 188). With a scatter symbol of size 8 it moves up another 4,
                    // to 184, so it clears the symbol.
                    loc.X = loc.X - labelSize.Width / 2;
                    loc.Y = loc.Y - labelSize.Height;
                    if (series.ScatterType != ScatterType.None)
                        loc.Y = loc.Y - series.ScatterSize / 2;
                    if (Behavior == Behavior.ZoomChart)
                    {
                        if (ChartUtilities.PointWithinRect(currRect, loc))
                        {
                            UpdateVisualChildPositionOnCanvas(pt, loc.X, loc.Y);
                        }
                    }
                    else
                    {
                        UpdateVisualChildPositionOnCanvas(pt, loc.X, loc.Y);
                    }
                }
            }
		}

		/// <summary>
		/// Builds DataPoints for a line or scatter series at index i. It returns without change if
		/// i is out of range or the series is not a LineSeries. For each of the Capacity points it
		/// takes the X and Y value lists that match ActiveAxes, and any pairing other than the
		/// three named ones uses XValues and YValues.
		/// </summary>
		private void FillDataOtherseries(int i)
		{
			if (i >= Series.Count)
				return;
			if (!(Series[i] is LineSeries))
				return;

			LineSeries lineSeriesData = Series[i] as LineSeries;

			lineSeriesData.DataPoints = new List<Point>();
			// Non-area series get an empty ScatterPoints list, so no baseline is appended when the
			// series is drawn.
			lineSeriesData.ScatterPoints = new List<Point>();

			for (int j = 0; j < lineSeriesData.Capacity; j++)
			{
				if (lineSeriesData.ActiveAxes == AxisPairing.X2Y)
				{
					lineSeriesData.DataPoints.Add(new Point(lineSeriesData.X2Values[j], lineSeriesData.YValues[j]));
				}
				else if (lineSeriesData.ActiveAxes == AxisPairing.X2Y2)
				{
					lineSeriesData.DataPoints.Add(new Point(lineSeriesData.X2Values[j], lineSeriesData.Y2Values[j]));
				}
                else if (lineSeriesData.ActiveAxes == AxisPairing.XY2)
                {
                    lineSeriesData.DataPoints.Add(new Point(lineSeriesData.XValues[j], lineSeriesData.Y2Values[j]));
                }
				else
					lineSeriesData.DataPoints.Add(new Point(lineSeriesData.XValues[j], lineSeriesData.YValues[j]));
			}

			if (!lineSeriesData.HasNoScatter)
			{
				FillScatterPointsXYDG_x(lineSeriesData);
			}

			if (lineSeriesData.LabelTexts.Count > 0)
			{
				UpdateLabelTextBlocks(lineSeriesData);
			}
            
		}


		/// <summary>
		/// Builds DataPoints for an Area2D series the same way FillDataOtherseries does, then adds
		/// two baseline points that close the area along the X axis. An empty series returns early
		/// and keeps its earlier point lists.
		/// </summary>
		private void FillDataXYDG_x(int i)
		{
			LineSeries lineSeriesData = Series[i] as LineSeries;

			if (lineSeriesData.Capacity == 0)
				return;

			lineSeriesData.DataPoints = new List<Point>();
			lineSeriesData.ScatterPoints = new List<Point>();
			for (int j = 0; j < lineSeriesData.Capacity; j++)
			{
				if (lineSeriesData.ActiveAxes == AxisPairing.X2Y)
				{
					lineSeriesData.DataPoints.Add(new Point(lineSeriesData.X2Values[j], lineSeriesData.YValues[j]));
				}
				else if (lineSeriesData.ActiveAxes == AxisPairing.X2Y2)
				{
					lineSeriesData.DataPoints.Add(new Point(lineSeriesData.X2Values[j], lineSeriesData.Y2Values[j]));
				}
                else if (lineSeriesData.ActiveAxes == AxisPairing.XY2)
                {
                    lineSeriesData.DataPoints.Add(new Point(lineSeriesData.XValues[j], lineSeriesData.Y2Values[j]));
                }
				else
					lineSeriesData.DataPoints.Add(new Point(lineSeriesData.XValues[j], lineSeriesData.YValues[j]));
			}

			// The baseline x range is taken from the previous series when it lies on the same X
			// axis and has values, else from this one, so the areas on an axis share the same
			// horizontal span.
			LineSeries lineSeriesDataPrevious = lineSeriesData;
			// The previous series is used only if it is non-empty and on the same X axis (X or X2)
			// as this one.
			if (i > 0 && (Series[i-1] as LineSeries).Capacity > 0 && IsOnX2Axis(Series[i-1] as LineSeries) == IsOnX2Axis(lineSeriesData))
				lineSeriesDataPrevious = Series[i-1] as LineSeries;

			double minX = 0;
			double maxX = 0;
			

			// The span runs from the first to the last X value by position, so it matches the data
			// range only when the values are in ascending order.
			if (lineSeriesDataPrevious.ActiveAxes == AxisPairing.XY2 || lineSeriesDataPrevious.ActiveAxes == AxisPairing.XY)
			{
				minX = lineSeriesDataPrevious.XValues[0];
				maxX = lineSeriesDataPrevious.XValues[lineSeriesDataPrevious.XValues.Count - 1];
			} 
			else
			{
				minX = lineSeriesDataPrevious.X2Values[0];
				maxX = lineSeriesDataPrevious.X2Values[lineSeriesDataPrevious.X2Values.Count - 1];
			}


			// The baseline sits at the Y of the origin of whichever X axis the chosen series uses.
			// It is added as the right end and then the left end, so the outline returns right to
			// left after the data points.
			if (lineSeriesDataPrevious.ActiveAxes == AxisPairing.X2Y || lineSeriesDataPrevious.ActiveAxes == AxisPairing.X2Y2)
			{
				lineSeriesData.ScatterPoints.Add(new Point(maxX, x2AxisOrigin.Y));
				lineSeriesData.ScatterPoints.Add(new Point(minX, x2AxisOrigin.Y));
			} 
			else
			{
				lineSeriesData.ScatterPoints.Add(new Point(maxX, xAxisOrigin.Y));
				lineSeriesData.ScatterPoints.Add(new Point(minX, xAxisOrigin.Y));
			}

			if (!lineSeriesData.HasNoScatter)
			{
				FillScatterPointsXYDG_x(lineSeriesData);
			}
			if (lineSeriesData.LabelTexts.Count > 0)
			{
				UpdateLabelTextBlocks(lineSeriesData);
			}
		} 

		/// <summary>
		/// True for the two pairings that use the secondary X axis.
		/// </summary>
		private static bool IsOnX2Axis(LineSeries series)
		{
			return series.ActiveAxes == AxisPairing.X2Y || series.ActiveAxes == AxisPairing.X2Y2;
		}

		/// <summary>
		/// Replaces the series' scatters with one symbol per data point. Fill and stroke brushes
		/// are chosen by point index, and all symbols share the series' size, type and stroke
		/// thickness.
		/// </summary>
		private void FillScatterPointsXYDG_x(LineSeries lineSeries)
		{
			lineSeries.Scatters.Clear();
			for (int i = 0; i < lineSeries.DataPoints.Count; i++)
			{
				Scatter scatter = new Scatter();

				scatter.Fill = lineSeries.GetFillBrush(i);
				scatter.Stroke = lineSeries.GetStrokeBrush(i);
				scatter.StrokeThickness = lineSeries.ScatterStrokeThickness;
				scatter.CenterPoint = lineSeries.DataPoints[i];
				scatter.SymbolSize = lineSeries.ScatterSize;
				scatter.ShapeKind = lineSeries.ScatterType;
				lineSeries.Scatters.Add(scatter);
			}
		}

		/// <summary>
		/// Rebuilds one label per data point until LabelTexts runs out. Each label's Tag holds its
		/// untransformed data point, which the layout methods later map to the screen.
		/// </summary>
		private void UpdateLabelTextBlocks(LineSeries lineSeries)
		{
			lineSeries.LabelBlocks.Clear();
			for (int i = 0; i < lineSeries.DataPoints.Count; i++)
			{
				if (lineSeries.LabelTexts.Count <= i)
					return;
                //create textblock for data point
                TextBlock lab = ChartUtilities.CreateLabel(lineSeries.LabelTexts[i].ToString(),
                    lineSeries.LabelFontFamily,
                    lineSeries.LabelFontSize,
                    lineSeries.LabelFontStyle,
                    lineSeries.LabelFontWeight
                    );

				lab.Tag = lineSeries.DataPoints[i];
				lineSeries.LabelBlocks.Add(lab);
			}
		}	

		/// <summary>
		/// Builds every series as a band above the running totals of the series before it. For each
		/// point index j the band has a top point at (x, total + y) and a bottom point at (x,
		/// total), and then y is added to the total for index j.
		/// </summary>
		private void UpdateStackedSeries()
		{
			//
			//	Stacked series are approached in a different way because previous series
			//	are factored into values of the current series
			//	
			//	The result is series drawn above each other in order (no intersections)
			//	

			//calculate minimum capacity that series have
			int minCapacity = int.MaxValue;

			foreach (LineSeries s in Series)
			{
				if (s.Capacity < minCapacity)
					minCapacity = s.Capacity;
			}

			List<double> numbers = new List<double>(minCapacity);
			// Series are processed in collection order, so each one stacks on all earlier ones.
			foreach (LineSeries series in Series)
			{
				//foreach peak value we are going to call 2 points: one lead to and the other from
				Point[] drawn_points = new Point[2 * series.Capacity];

				for (int j = 0; j < series.Capacity; j++)
				{
					double x = 0;
					double y = 0;
					if (series.ActiveAxes == AxisPairing.X2Y || series.ActiveAxes == AxisPairing.X2Y2)
					{
						x = series.X2Values[j];
					} 
					else
					{
						x = series.XValues[j];
					}

					if (series.ActiveAxes == AxisPairing.XY2 || series.ActiveAxes == AxisPairing.X2Y2)
					{
						y = series.Y2Values[j];
					} 
					else
					{
						y = series.YValues[j];
					}

					//set the x values of the new points
					if (numbers.Count <= j)
						numbers.Add(0);
					drawn_points[j].X = x;
					// y is increased by number[j] which holds the sum of the previous series value for point j 
					drawn_points[j].Y = numbers[j] + y;
					drawn_points[2 * series.Capacity - 1 - j].X = x;
					// Example: series A with y = [2, 3] and then B with y = [1, 1] give A a top of
					// 2, 3 over a bottom of 0, 0, and give B a top of 3, 4 over a bottom of 2, 3.
					drawn_points[2 * series.Capacity - 1 - j].Y = numbers[j];

					//increment number with current value where y is
					numbers[j] += y;
				}

				//the stuff is packed into Series.DataPoints
				series.DataPoints = new List<Point>(drawn_points);
				// Stacked bands are already closed in DataPoints, so no separate baseline is
				// added.
				series.ScatterPoints = new List<Point>();
				series.Scatters.Clear();
				if (!series.HasNoScatter)
				{
					for (int j = 0; j < series.Capacity; j++)
					{
						Scatter scatter = new Scatter();

						scatter.Fill = series.GetFillBrush(j);
						scatter.Stroke = series.GetStrokeBrush(j);
						scatter.StrokeThickness = series.ScatterStrokeThickness;
						// Scatters and labels sit on the stacked top values, not on the raw y
						// values.
						scatter.CenterPoint = drawn_points[j];
						scatter.SymbolSize = series.ScatterSize;
						scatter.ShapeKind = series.ScatterType;
						series.Scatters.Add(scatter);
					}
				}
				series.LabelBlocks.Clear();
				if (series.LabelTexts.Count > 0)
				{
					for (int j = 0; j < series.Capacity; j++)
					{
						if (series.LabelTexts.Count <= j)
							break;
                        TextBlock lab = ChartUtilities.CreateLabel(series.LabelTexts[j].ToString(),
                            series.LabelFontFamily,
                            series.LabelFontSize,
                            series.LabelFontStyle,
                            series.LabelFontWeight
                            );
						lab.Tag = drawn_points[j];
						series.LabelBlocks.Add(lab);
					}
				}
			}
		}

		/// <summary>
		/// Returns dData's last value except on the Y axis when any series is a stacked area. In
		/// that case it returns the largest stacked sum at any point index. If dData's last value
		/// is positive, only positive values are summed. Example: Y values [1, 2] and [3, -1] with
		/// a positive last value give sums 4 and 2, so the result is 4. An empty dData gives 0.
		/// </summary>
		internal override double GetMaxAxisValue(List<double> dData, AxisId aa)
		{
			if (dData.Count == 0)
				return 0;

			bool containsStackedSeries = false;
			foreach (LineSeries tempSeries in Series)
			{
				if (tempSeries.LineType == LineType.Area2DStack)
				{
					containsStackedSeries = true;
					break;
				}
			}

			if (aa == AxisId.YAxis)
			{
				if (containsStackedSeries)
				{
					double currMin = double.NegativeInfinity;
					int temp = 0;
					bool currGreaterThanZero = (dData[dData.Count - 1] > 0);
					foreach (AxesSeries ch in Series)
					{
						if (ch.YValues.Count > temp)
							temp = ch.YValues.Count;
					}

					for (int j = 0; j < temp; j++)
					{
						double actualValue = 0;
						foreach (AxesSeries ch in Series)
						{
							if (ch.YValues.Count > j)
							{
								if (currGreaterThanZero && ch.YValues[j] > 0 || !(currGreaterThanZero))
								{
									actualValue += ch.YValues[j];
								}
							}
						}
						if (currMin < actualValue)
							currMin = actualValue;
					}

					// currMin holds the largest sum found here.
					return currMin;
				}
			}
			
			return dData[dData.Count - 1];
		}

		/// <summary>
		/// Mirrors GetMaxAxisValue for the lower end. On the Y axis with stacked areas it returns
		/// the smallest per-index sum, and when dData's first value is negative it sums only
		/// negative values. Otherwise it returns dData's first value, or 0 when dData is empty.
		/// </summary>
		internal override double GetMinAxisValue(List<double> dData, AxisId aa)
		{
			if (dData.Count == 0)
				return 0;

			bool containsStackedSeries = false;
			foreach (LineSeries tempSeries in Series)
			{
				if (tempSeries.LineType == LineType.Area2DStack)
				{
					containsStackedSeries = true;
					break;
				}
			}

			if (aa == AxisId.YAxis)
			{
				if (containsStackedSeries)
				{
					double currMax = double.PositiveInfinity;
					int temp = 0;
					bool currLeberThanZero = (dData[0] < 0);
					foreach (AxesSeries ch in Series)
					{
						if (ch.YValues.Count > temp)
							temp = ch.YValues.Count;
					}

					for (int j = 0; j < temp; j++)
					{
						double actualValue = 0;
						foreach (AxesSeries ch in Series)
						{
							if (ch.YValues.Count > j)
							{
								if ((currLeberThanZero && ch.YValues[j] < 0) || (!currLeberThanZero))
								{
									actualValue += ch.YValues[j];
								}

							}
                    }
						if (currMax > actualValue)
							currMax = actualValue;
					}

					return currMax;
				}
			}

			return dData[0];
		}

		/// <summary>
		/// Grows a copy of the plot rectangle to enclose every label and then shrinks and shifts
		/// currRect by the amount that copy grew, so labels at the edges stay inside the original
		/// area. Example: currRect (10, 10, 100, 100) with a label reaching up to Y = 0 gives
		/// bounds of height 110. The height becomes 90 and the rectangle is moved down by 10 to Y =
		/// 20, keeping its bottom at 110.
		/// </summary>
		internal void FitPlotBoundsToLabels()
        {
            Rect borders = new Rect();
            borders.X = currRect.X;
            borders.Y = currRect.Y;
            borders.Width = currRect.Width;
            borders.Height = currRect.Height;
            foreach (LineSeries ts in Series)
            {
                if (ts.LabelBlocks.Count > 0)
                {
                    foreach (TextBlock tb in ts.LabelBlocks)
                    {
                        Point loc = new Point(0, 0);
                        // The label position is mapped with TransformPoint when the series has Y
                        // values and with ReverseTransformPoint when it does not.
                        if (ts.YValues.Count > 0)
                        {
                            loc = TransformPoint((Point)tb.Tag);
                        }
                        else
                        {
                            loc = ReverseTransformPoint((Point)tb.Tag);
                        }
                        Size labelSize = ChartUtilities.CalculateLabelSize(tb);
                        // Each label rectangle is placed exactly as UpdateLabelsLayout will place
                        // it, including the lift for the scatter symbol.
                        Rect labelRect = new Rect(loc.X - labelSize.Width / 2, loc.Y - labelSize.Height,
                            labelSize.Width, labelSize.Height);
                        if (ts.ScatterType != ScatterType.None)
                            labelRect.Y = labelRect.Y - ts.ScatterSize / 2;
                        borders.Union(labelRect);
                    }
                }
            }


            double widthDiff = borders.Width - currRect.Width;
            double heightDiff = borders.Height - currRect.Height;
            // The rectangle is shrunk only when the growth is smaller than its current size.
            if (heightDiff < currRect.Height)
                currRect.Height = currRect.Height - heightDiff;

            if (widthDiff < currRect.Width)
                currRect.Width = currRect.Width - widthDiff;

            double leftOffset = currRect.Left - borders.Left;
            double topOffset = currRect.Top - borders.Top;
            currRect = ChartUtilities.OffsetRect(currRect, leftOffset, topOffset);
		}

		/// <summary>
		/// Refills every line series' LabelTexts after the base rebuild. A non-empty LabelPath
		/// takes precedence over the series' own labels.
		/// </summary>
		internal override void RebuildSeriesLabels()
		{
            base.RebuildSeriesLabels();
			foreach (ChartSeries cs in Series)
			{
				if (cs is LineSeries)
				{
					LineSeries ls = cs as LineSeries;
                    ls.LabelTexts.Clear();
                    //custom labels have precedence
					if (!String.IsNullOrEmpty(ls.LabelPath))
					{
						GetLabelDataOtherLabelPath(ls);
					}
					else 
					{
						ls.CopyLabelsToTexts();
					}
				}
			}
		}

		/// <summary>
		/// Adds one label text per item in DataSource, read from the member named by LabelPath, so
		/// labels pair with points by position.
		/// </summary>
		private void GetLabelDataOtherLabelPath(LineSeries lineSeries)
		{
			#region Fill labels from data source
			foreach (object data in DataSource)
			{
                lineSeries.LabelTexts.Add(GetDataMemberValue(data, lineSeries.LabelPath));
			}
			#endregion
		}

		internal override bool IsPointOnSeries(Point p)
		{
			if (GetLineSeriesOwningPoint(p) != null)
				return true;

			return false;
		}

		/// <summary>
		/// Returns the first series with a screen point strictly within PointAreaRadius of p on
		/// both axes, or null if there is none. Area series include their baseline points in
		/// LinePoints, so those corners also count as hits.
		/// </summary>
		private LineSeries GetLineSeriesOwningPoint(Point p)
        {
            IList<LineSeries> temp = Series.OfType<LineSeries>().ToList<LineSeries>();
            foreach (LineSeries ls in temp)
            {
                foreach (Point point in ls.LinePoints)
                {
                    if (point.X - PointAreaRadius < p.X)
                        if (point.X + PointAreaRadius > p.X)
                            if (point.Y - PointAreaRadius < p.Y)
                                if (point.Y + PointAreaRadius > p.Y)
                                {
                                    return ls;
                                }
                }
            }
            return null;
		}

		/// <summary>
		/// Finds a point near p, searching series from last to first, and returns the point that
		/// follows it in the same series' LinePoints. A match on a series' last point returns
		/// nothing, and the search moves on.
		/// </summary>
		internal override Nullable<Point> GetNextPointAt(Point p)
		{
			IList<LineSeries> temp = Series.OfType<LineSeries>().ToList<LineSeries>();
			for (int i = temp.Count - 1; i >= 0; i--)
			{
				LineSeries currSeries = temp[i];
				for (int j = 0; j < currSeries.LinePoints.Count; j++)
				{
					Point currPoint = currSeries.LinePoints[j];
					if (currPoint.X - PointAreaRadius < p.X)
						if (currPoint.X + PointAreaRadius > p.X)
							if (currPoint.Y - PointAreaRadius < p.Y)
								if (currPoint.Y + PointAreaRadius > p.Y)
								{
									if (j < currSeries.LinePoints.Count - 1)
										return currSeries.LinePoints[j+1];
								}
				}	
			}
			return null;
		}

		/// <summary>
		/// Same search as GetNextPointAt, but returns the preceding point. A match on the first
		/// point is skipped.
		/// </summary>
		internal override Nullable<Point> GetPreviousPointAt(Point p)
		{
			IList<LineSeries> temp = Series.OfType<LineSeries>().ToList<LineSeries>();
			for (int i = temp.Count - 1; i >= 0; i--)
			{
				LineSeries currSeries = temp[i];
				for (int j = 0; j < currSeries.LinePoints.Count; j++)
				{
					Point currPoint = currSeries.LinePoints[j];
					if (currPoint.X - PointAreaRadius < p.X)
						if (currPoint.X + PointAreaRadius > p.X)
							if (currPoint.Y - PointAreaRadius < p.Y)
								if (currPoint.Y + PointAreaRadius > p.Y)
								{
									if (j > 0)
										return currSeries.LinePoints[j-1];
								}
				}	
			}
			return null;
		}

		/// <summary>
		/// Converts morphPoint from screen to data values once, then updates the first point found
		/// near p, searching series from last to first. The point's index i in LinePoints is used
		/// as the index into XData and YData, and indexes past the end of those lists are left
		/// alone.
		/// </summary>
		internal override void MovePointToData(Point p, Point morphPoint)
		{
			double XData = this.XAxisToDataValue(morphPoint.X);
			double YData = this.YAxisToDataValue(morphPoint.Y);
			for (int s = Series.Count - 1; s >= 0; s--)
			{
				if (Series[s] is LineSeries)
				{
                    LineSeries currSeries = Series[s] as LineSeries;
                    for (int i = 0; i < currSeries.LinePoints.Count; i++)
					{
                        Point pt = currSeries.LinePoints[i];
						if (pt.X - PointAreaRadius < p.X)
							if (pt.X + PointAreaRadius > p.X)
								if (pt.Y - PointAreaRadius < p.Y)
									if (pt.Y + PointAreaRadius > p.Y)
									{
										// Behavior is used as flags: AllowXDrag and AllowYDrag each allow
										// changing that coordinate independently.
										if (((int)Behavior & (int)Behavior.AllowXDrag) > 0)
										{
											if (currSeries.XData.Count > i)
												currSeries.XData[i] = XData;
										}
										if (((int)Behavior & (int)Behavior.AllowYDrag) > 0)
										{
                                            if (currSeries.YData.Count > i)
                                                currSeries.YData[i] = YData;
										}
										return;
									}
					}
				}
			}
		}

    }

}
