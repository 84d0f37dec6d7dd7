/*
 * Lays out and draws a pie or doughnut chart. Refresh runs the data steps in a fixed order: each
 * series reads its values and turns them into slice angles and detach offsets, label texts are
 * built, and ArrangePie creates the pieces and label blocks, then shrinks and shifts chartBounds
 * so slices plus labels fit. Render depends on that state: DrawPieBackground turns every stored
 * piece into a shape, and DrawInnerLabels places the label blocks of the first series through a
 * radial layout and LabelArranger. Values and label texts can come from DataSource items, read by
 * reflection on a property name.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using App.Charts;

namespace MindFusion.Charting.Silverlight
{
	public class PieChart : Chart
	{
		private Point pieCenter;
		private Size pieSize;


		public PieChart()
		{
			pieCenter = new Point(0, 0);
			pieSize = new Size(1, 1);
		}


		/// <summary>
		/// Order matters here: angles come from the values, labels are built for those slices, and
		/// ArrangePie reads both and leaves chartBounds resized for Render.
		/// </summary>
		internal override void Refresh()
		{
			base.Refresh ();
			GenerateDataBindings ();
			ProcessDataLabels ();
			ArrangePie ();
		}

		internal override void ResetState()
		{
			base.ResetState ();
			pieCenter = new Point(0, 0);
			pieSize = new Size(1, 1);
		}

		internal override void Render()
		{
			// Nothing is drawn without a container, because both drawing steps add their elements
			// to it.
			if (Container == null)
				return;
			base.Render ();
			DrawPieBackground ();
			DrawInnerLabels ();
		}

		private void DrawPieBackground()
		{
			// All slices go onto one canvas, so the Effect of the first series applies to the
			// whole pie.
			Canvas canvas = new Canvas ();
			Canvas.SetLeft (canvas, 0);
			Canvas.SetTop (canvas, 0);

			if (Series != null)
			{
				if (Series.Count > 0)
					canvas.Effect = Series[0].Effect;
			}

			Container.Children.Add (canvas);

			double width = chartBounds.Width  / 2;
			double height = chartBounds.Height / 2;

			Point center = new Point(width, height);

			foreach (PieSeries series in Series)
			{
				for (int i = 0; i < series.pieces.Count; i++)
				{
					PiePiece piece = series.pieces[i];
					piece.CenterOffset = center;
					// Shapes are placed at chartBounds.Left/Top, so the center is relative to that
					// corner. For a 200 by 100 area with OuterLabelOffset 10, the radii become 90
					// and 40 around (100, 50), replacing the radii that ArrangePie set.
					piece.RadiusXValue = width  - series.OuterLabelOffset;
					piece.RadiusYValue = height - series.OuterLabelOffset;
					Shape shape = piece.CreateShape();
					Canvas.SetLeft(shape, chartBounds.Left);
					Canvas.SetTop (shape, chartBounds.Top);
					canvas.Children.Add (shape);
				}
			}
		}

		private void DrawInnerLabels()
		{
			if (Series == null || Series.Count == 0)
				return;

			double width = chartBounds.Width  / 2;
			double height = chartBounds.Height / 2;

			Point center = new Point(chartBounds.Left + width, chartBounds.Top + height);

			PieSeries series = Series[0] as PieSeries;
			// The label layout turns counter-clockwise and the slices clockwise from StartAngle,
			// so the layout gets the start angle mirrored.
			float rotation = (float)GeometryUtils.NormalizeAngle(-series.StartAngle);

			// Each entry is 360 minus the angle where a slice starts, stored back to front. For
			// angles 90, 180, 90 the loop gives [90, 270, 360], so index 0 belongs to the last
			// slice.
			double[] angles = new double[series.pieceAngles.Count];
			double sum = 0;

			for (int i = 0; i < series.pieceAngles.Count; i++)
			{
				angles[series.pieceAngles.Count - 1 - i] = 360 - sum;
				sum += series.pieceAngles[i];
			}

			if (series.outerLabelBlocks.Count > 0)
			{
				double[,] sizes = new double[2, series.outerLabelBlocks.Count];
				for (int i = 0; i < series.outerLabelBlocks.Count; i++)
				{
					TextBlock label = series.outerLabelBlocks[i];
					Size labelSize = ChartUtilities.CalculateLabelSize(label);
					// Stored reversed, like the inner label sizes, to line up with the angle array.
					sizes[0, series.outerLabelBlocks.Count - 1 - i] = labelSize.Height;
					sizes[1, series.outerLabelBlocks.Count - 1 - i] = labelSize.Width;
				}

				List<Point> dest = new List<Point>();
				List<List<Point>> polyline = new List<List<Point>>();

				// Outer labels are laid out on the full half-width and half-height radii of the
				// pie.
				RadialLabelLayout po = new RadialLabelLayout(angles, sizes, center, width, height, 0, rotation, 0);

				LabelArranger.Arrange(po.Labels, 10, rotation, 0, 3, out dest, out polyline);

				for (int i = 0; i < series.outerLabelBlocks.Count; i++)
				{
					// dest follows the reversed order of the sizes, so label i reads entry n-1-i.
					Point location = dest[series.outerLabelBlocks.Count - 1 - i];
					TextBlock label = series.outerLabelBlocks[i];
					label.Foreground = Foreground;
					
					// A detached slice moves its label outward along the slice's middle angle,
					// which ArrangePie kept in Tag. The second radius is scaled by height/width to
					// follow the ellipse: offset 10 with radii 100 and 50 gives 10 and 5. A zero
					// width leaves the vertical part at 0.
					double sizeFactor = 0;
					if (series.detachedPieceValues.Count > i)
						sizeFactor = series.detachedPieceValues[i];
					if (sizeFactor > 0)
					{
						double pieWidth = sizeFactor;
						double pieHeight = 0;
						if (width > 0)
							pieHeight = sizeFactor * (height / width);

						double angle = (double)label.Tag;
						
						Point locationOffset = ChartUtilities.ComputeCartesianCoordinate(angle, pieWidth, pieHeight);
						location.X += locationOffset.X;
						location.Y += locationOffset.Y;
					}
						
					// The text is centered on the arranged point, then moved left by the border's
					// left thickness plus the 2-pixel padding and up by its top thickness, so the
					// content inside the border stays centered.
					label.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
					Size labelSize = label.DesiredSize;
					
					location.X -= (double)labelSize.Width / 2;
					location.Y -= (double)labelSize.Height / 2;

					Border border = new Border();
					border.Background = series.LabelBackground;
					border.BorderBrush = series.LabelBorderBrush;
					border.BorderThickness = series.LabelBorderThickness;
					border.Child = label;
					border.Padding = new Thickness(2,0,2,0);

					location.X -= (series.LabelBorderThickness.Left + 2);
					location.Y -= series.LabelBorderThickness.Top;

					PositionElement(border, location.X, location.Y);
				}
			}

			if (series.innerLabelBlocks.Count > 0)
			{
				// Inner labels sit on an ellipse scaled by InnerLabelLocation; for example, 0.5 on
				// a 200 by 100 area gives radii 50 and 25.
				double offset = (double)width * series.InnerLabelLocation;
				double offsetY = (double)height * series.InnerLabelLocation;

				double[,] sizes = new double[2, series.innerLabelBlocks.Count];
				for (int i = 0; i < series.innerLabelBlocks.Count; i++)
				{
					TextBlock label = series.innerLabelBlocks[i];
					label.Foreground = series.LabelForeground;
					Size labelSize = ChartUtilities.CalculateLabelSize(label);
					sizes[0, series.innerLabelBlocks.Count - 1  - i] = labelSize.Height;
					sizes[1, series.innerLabelBlocks.Count - 1 - i] = labelSize.Width;
				}


				List<Point> dest = new List<Point>();
				List<List<Point>> polyline = new List<List<Point>>();

				RadialLabelLayout po = new RadialLabelLayout(angles, sizes, center, offset, offsetY, 0, rotation, 3);

				LabelArranger.Arrange(po.Labels, 10, rotation, 3, 3, out dest, out polyline);

				for (int i = 0; i < series.innerLabelBlocks.Count; i++)
				{
					// This loop walks dest forward and takes labels from the end, the same pairing
					// as the outer loop. The detached value is read by the label's own index.
					Point location = dest[i];
					TextBlock label = series.innerLabelBlocks[series.innerLabelBlocks.Count - 1 - i];

					double sizeFactor = 0;
					if (series.detachedPieceValues.Count > (series.innerLabelBlocks.Count - 1 - i))
						sizeFactor = series.detachedPieceValues[series.innerLabelBlocks.Count - 1 - i];

					if (sizeFactor > 0)
					{
						double pieWidth = sizeFactor;
						double pieHeight = 0;

						if (width > 0)
							pieHeight = sizeFactor * (height / width);
						
						double angle = (double)label.Tag;
						
						Point locationOffset = ChartUtilities.ComputeCartesianCoordinate(angle, pieWidth, pieHeight);
						location.X += locationOffset.X;
						location.Y += locationOffset.Y;
					}

					PositionElement(label, location.X, location.Y);
				}
			}
		}

		private void ArrangePie()
		{
			// With no area there is nothing to fit, so chartBounds is left unchanged.
			if (chartBounds.Width <= 0 || chartBounds.Height <= 0)
				return;

			// wholebounds starts as a copy of chartBounds and only grows through Union, so dx, dy,
			// left and top below are never negative.
			Rect wholebounds = new Rect();
			wholebounds.X = chartBounds.X;
			wholebounds.Y = chartBounds.Y;
			wholebounds.Width = chartBounds.Width;
			wholebounds.Height = chartBounds.Height;

			int index = 0;

			
			foreach (PieSeries series in Series)
			{
				int pieIndex = 0;
				double startAngle = series.StartAngle;
				Point center = new Point(chartBounds.Width / 2, chartBounds.Height / 2);
				center.X += chartBounds.Left;
				center.Y += chartBounds.Top;

				double width = chartBounds.Width / 2;
				double height = chartBounds.Height / 2;

				double innerLabelX = series.InnerLabelLocation * width;
				double innerLabelY = series.InnerLabelLocation * height;

				// Cleared so that a repeated Refresh rebuilds these lists rather than appending to
				// them; DrawPieBackground and DrawInnerLabels read them later.
				series.pieces.Clear ();
				series.innerLabelBlocks.Clear ();
				series.outerLabelBlocks.Clear ();

				double innerRadiusFactor = 0;

				// Only a doughnut with DoughnutThickness between 0 and 1 gets a hole; a thickness
				// of 0.3 gives ScaleFactor 0.7. Any other value keeps a full pie.
				if (series.PieType == PieType.Doughnut2D && series.DoughnutThickness >= 0 && series.DoughnutThickness <= 1)
					innerRadiusFactor = 1 - series.DoughnutThickness;

				foreach (double pieSize in series.pieceAngles)
				{
					double radiusFactor = 0;
					// Half the sweep, so startAngle + arcAngle is the slice's middle angle, which
					// is used for the labels and saved in Tag.
					double arcAngle = series.pieceAngles[pieIndex] / 2;

					if (series.detachedPieceValues.Count > pieIndex)
						radiusFactor = series.detachedPieceValues[pieIndex];
					
					Brush brush = series.GetFill(pieIndex);

					Brush sectionBrush = series.GetStroke(pieIndex);

					// Keeps the running angle below 360; a negative start is left as it is.
					while (startAngle >= 360)
						startAngle -= 360;

					PiePiece piece = new PiePiece();
					
					piece.RadiusXValue = width;
					piece.RadiusYValue = height;
					piece.ScaleFactor = innerRadiusFactor;
					piece.DetachedValue = radiusFactor;
					piece.StartAngleValue = startAngle;
					piece.SweepAngleValue = series.pieceAngles[pieIndex];
					// dataValues must hold an entry for every angle, because both are read by
					// pieIndex.
					piece.PieceValueValue = series.dataValues[pieIndex];
					piece.CenterOffset = new Point(width, height);
					piece.brush = brush;
					piece.sectionBrush = sectionBrush;
					piece.strokeThickness = series.StrokeThickness;
					piece.SeriesIndexValue = index;
					piece.PieceIndexValue = pieIndex;

					Path shape = piece.CreateShape () as Path;
					series.pieces.Add (piece);

					// The slice's geometry bounds, widened by its label rectangles, are merged
					// into wholebounds.
					Rect bounds = shape.Data.Bounds;

					// generate inner labels
					if (series.innerLabelTexts.Count > pieIndex)
					{
						// The label point lies on the inner-label ellipse at the middle angle and
						// is moved outward by the detach offset, with the same height/width
						// scaling used when drawing.
						Point labelLocation = ChartUtilities.ComputeCartesianCoordinate(startAngle + arcAngle, innerLabelX, innerLabelY);
						labelLocation.X += center.X;
						labelLocation.Y += center.Y;

						if (radiusFactor > 0)
						{
							double currentRadiusFactor = radiusFactor;
							double currentInnerLabelYFactor = radiusFactor*(height / width);
							Point offset = ChartUtilities.ComputeCartesianCoordinate(startAngle + arcAngle, currentRadiusFactor, currentInnerLabelYFactor);

							labelLocation.X += offset.X;
							labelLocation.Y += offset.Y;
						}

						TextBlock label = ChartUtilities.CreateLabel(series.innerLabelTexts[pieIndex], series.LabelFontFamily, 
							series.LabelFontSize, series.LabelFontStyle, series.LabelFontWeight);

						label.Tag = startAngle + arcAngle;

						series.innerLabelBlocks.Add (label);

						Size labelSize = ChartUtilities.CalculateLabelSize(label);

						Point location = ChartUtilities.LocateInnerPieLabel(startAngle + arcAngle, labelSize, labelLocation);

						Rect rect = new Rect(location, labelSize);
						bounds.Union(rect);
					}

					// generate outer labels
					if (series.outerLabelTexts.Count > pieIndex)
					{
						// Outer labels start on the pie's own ellipse; LocateOuterPieLabel then
						// applies OuterLabelOffset.
						Point labelLocation = ChartUtilities.ComputeCartesianCoordinate(startAngle + arcAngle, width, height);
						labelLocation.X += center.X;
						labelLocation.Y += center.Y;

						if (radiusFactor > 0)
						{
							double currentRadiusFactor = radiusFactor;
							double currentInnerLabelYFactor = radiusFactor * (height / width);
							Point offset = ChartUtilities.ComputeCartesianCoordinate(startAngle + arcAngle, currentRadiusFactor, currentInnerLabelYFactor);

							labelLocation.X += offset.X;
							labelLocation.Y += offset.Y;
						}

						TextBlock label = ChartUtilities.CreateLabel(series.outerLabelTexts[pieIndex], series.LabelFontFamily, 
							series.LabelFontSize, series.LabelFontStyle, series.LabelFontWeight);

						label.Tag = startAngle + arcAngle;

						series.outerLabelBlocks.Add (label);

						Size labelSize = ChartUtilities.CalculateLabelSize(label);

						Point location = ChartUtilities.LocateOuterPieLabel(startAngle + arcAngle, labelSize, series.OuterLabelOffset, labelLocation);

						Rect rect = new Rect(location, labelSize);
						bounds.Union(rect);
					}

					wholebounds.Union(bounds);

					startAngle += series.pieceAngles[pieIndex];

					pieIndex++;
				}
				index ++;
			}

			// Shrinks and shifts chartBounds by how far the slices and labels spill out. Bounds
			// (0,0,400,300) with wholebounds (-20,-10,450,320) give dx 50 and dy 20, so the size
			// becomes 350 by 280 and the origin moves to (20,10). A shrink that would leave no
			// width or height is skipped.
			double dx = wholebounds.Width - chartBounds.Width;
			double dy = wholebounds.Height - chartBounds.Height;

			if (dy < chartBounds.Height)
				chartBounds.Height -= dy;

			if (dx < chartBounds.Width)
				chartBounds.Width -= dx;

			double left = chartBounds.Left - wholebounds.Left;
			double top = chartBounds.Top - wholebounds.Top;

			chartBounds.X += left;
			chartBounds.Y += top;
		}


		private void SetSeriesOuterLabels(PieSeries series)
		{
			// Adds one text per DataSource item, after ProcessDataLabels has cleared the list.
			foreach (object obj in DataSource)
			{
				series.outerLabelTexts.Add (GenerateOuterLabelText(obj, series));
			}
		}

		private string GenerateOuterLabelText (object o, PieSeries series)
		{
			if (o == null || series.OuterLabelPath == null)
				return string.Empty;
	    
			// GetProperty matches the path against a public property name on the item's runtime
			// type.
			System.Reflection.PropertyInfo info = o.GetType ().GetProperty (series.OuterLabelPath);

			// When the property is missing, the whole item's ToString is used. A property that
			// returns null gives an empty text.
			if (info != null)
				return Convert.ToString (info.GetValue (o, null));
			else
				return o.ToString ();
		}


		private void SetSeriesInnerLabels(PieSeries series)
		{
			foreach (object obj in DataSource)
			{
				series.innerLabelTexts.Add (GenerateInnerLabelText(obj, series));
			}
		}
    
		private string GenerateInnerLabelText (object o, PieSeries series)
		{
			if (o == null || series.InnerLabelPath == null)
				return string.Empty;

			System.Reflection.PropertyInfo info = o.GetType ().GetProperty (series.InnerLabelPath);

			if (info != null)
				return Convert.ToString (info.GetValue (o, null));
			else
				return o.ToString ();
		}


		private void GenerateDataBindings()
		{
			foreach(PieSeries series in Series)
			{
				// Without a DataPath the values are read from Data, and the pie sizes and radii
				// are then worked out from them.
				if (!String.IsNullOrEmpty(series.DataPath))
					SetSeriesYValues(series);
				else
					series.ParseData();

				// Angles are computed only after dataValues has been filled by either branch.
				series.ComputePieceAngles();
				series.ParseDetachedPieces();
			}
		}

		private void ProcessDataLabels()
		{
			foreach(PieSeries series in Series)
			{
				// Texts are rebuilt on each Refresh. For CustomText, a non-empty path reads
				// DataSource items; otherwise the InnerLabel or OuterLabel collection is used. Any
				// other type except Empty is built by the series.
				series.innerLabelTexts.Clear();
				series.outerLabelTexts.Clear();
				
				if (series.InnerLabelType == LabelType.CustomText)
				{
					if (series.InnerLabelPath.Length > 0)
						SetSeriesInnerLabels(series);
					else if (series.InnerLabel.Count > 0)
						series.CollectInnerLabelTexts();
				}
				else if (series.InnerLabelType != LabelType.Empty)
					series.BuildInnerLabels();

				if (series.OuterLabelType == LabelType.CustomText)
				{
					if (series.OuterLabelPath.Length > 0)
						SetSeriesOuterLabels(series);
					else if (series.OuterLabel.Count > 0)
						series.CollectOuterLabelTexts();
				}
				else if (series.OuterLabelType != LabelType.Empty)
					series.BuildOuterLabels();
			}
		}

		private void SetSeriesYValues (PieSeries series)
		{
			// Items are read in DataSource order, which becomes the slice order.
			series.dataValues.Clear ();

			foreach (object obj in DataSource)
			{
				series.dataValues.Add (GenerateYValue (obj, series));
			}
		}
    
		private double GenerateYValue (object o, PieSeries series)
		{
			if (o == null || series.DataPath == null)
				return 0;
	    
			System.Reflection.PropertyInfo info = o.GetType ().GetProperty (series.DataPath);

			// The value passes through a string, so both numbers and numeric strings work, and
			// Double.Parse uses the current culture. Text that fails to parse gives 0, and so does
			// a null property value, which converts to an empty string.
			string y;
			if (info != null)
				y = Convert.ToString (info.GetValue (o, null));
			else
				y = o.ToString ();

			double res = 0;
			try
			{
				res = Double.Parse (y.ToString());
			}
			catch (Exception) {}
			
			return res;
		}

	}
}
