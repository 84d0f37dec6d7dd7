using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Input;
#if SILVERLIGHT
using MindFusion.Charting.Silverlight;
#else
using MindFusion.Charting.WPF;
#endif

namespace App.Charts
{
	class ChartInteraction
	{
		protected AxesChart chart;
		
		protected Point? interactionStartPoint = null;
		
		public ChartInteraction(AxesChart chart)
		{
			this.chart = chart;
		}
		
		protected internal virtual void OnMouseLeftButtonDown(Point mousePosition)
		{
			if (!interactionStartPoint.HasValue)
				interactionStartPoint = mousePosition;
		}

		protected internal virtual void OnMouseMove(Point mousePosition)
		{
		}

		protected internal virtual void OnMouseUp(Point mousePosition)
		{
			interactionStartPoint = null;
		}

		protected internal virtual void OnMouseEnter(MouseEventArgs e)
		{
		}

		protected internal virtual void OnMouseLeave(MouseEventArgs e)
		{
		}

		internal void ResetStartPoint()
		{
			interactionStartPoint = null;
		}
		public AxesChart Chart
		{
			get { return chart; }
		}
	}


	class PolylineSelection : ChartInteraction
	{
		private Polyline polyline = null;

		public PolylineSelection(AxesChart chart)
			: base(chart)
		{
		}

		protected internal override void OnMouseLeftButtonDown(Point mousePosition)
		{
			if (!chart.CheckBehaviorBounds(mousePosition))
				return;

			interactionStartPoint = mousePosition;

			base.OnMouseLeftButtonDown(mousePosition);

			if (polyline == null)
			{
				polyline = new Polyline();
				polyline.Stroke = new SolidColorBrush(Color.FromArgb(100, 0xFF, 0, 0));
			}

			if (!Chart.chartArea.Children.Contains(polyline))
				Chart.chartArea.Children.Add(polyline);

			UpdateCursorImage();
		}

		protected internal override void OnMouseMove(Point mousePosition)
		{
			if (chart.CheckBehaviorBounds(mousePosition))
				UpdateCursorImage();
			else if (!interactionStartPoint.HasValue)
				chart.Cursor = null;

			if (polyline == null || !interactionStartPoint.HasValue)
				return;
			
			base.OnMouseMove(mousePosition);

			Point? lastCP = chart.ConstrainMouseX(interactionStartPoint.Value);
			Point? nextCP = chart.ConstrainMouseY(interactionStartPoint.Value);
			
			polyline.Points = CreatePointCollection(lastCP, mousePosition, nextCP);

			polyline.UpdateLayout();
		}
		
		protected internal override void OnMouseUp(Point mousePosition)
		{

			if (!interactionStartPoint.HasValue || polyline == null)
				return;

			if (Chart.chartArea.Children.Contains(polyline))
			{
				Chart.chartArea.Children.Remove(polyline);
				polyline = null;
			}
			chart.PerformPointAreaBehavior(interactionStartPoint.Value, mousePosition);
			chart.HideToolTip();
			chart.HighlightIntersectingAreaPoints();
			interactionStartPoint = null;

			base.OnMouseUp(mousePosition);
		}
	

		protected internal override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
		}

		protected internal override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			chart.Cursor = null;
			chart.HideToolTip();
			chart.HighlightIntersectingAreaPoints();
		}


		/// <summary>
		/// Constructs a collection of Points defining the path representing
		/// the selection that joins the neighbouring points and the mouse position.
		/// </summary>
		PointCollection CreatePointCollection(Point? lastCursorPoint, Point currPoint, Point? nextCursorPoint)
		{
			PointCollection result = new PointCollection();

			if (chart is LineChart)
			{
				if (nextCursorPoint.HasValue && lastCursorPoint.HasValue)
				{
					if (nextCursorPoint.Value == lastCursorPoint.Value)
					{
						Point precisePoint;

						// If chart doesn't allow drag in given direction, curr point
						// should not be used in that direction.
						if ((chart.Behavior & Behavior.AllowXDrag) == 0)
						{
							precisePoint = new Point(interactionStartPoint.Value.X - 5, currPoint.Y - 5);
						}
						else if ((chart.Behavior & Behavior.AllowYDrag) == 0)
						{
							precisePoint = new Point(currPoint.X - 5, interactionStartPoint.Value.Y - 5);
						}
						else
						{
							precisePoint = new Point(currPoint.X - 5, currPoint.Y - 5);
						}

						result = ChartUtilities.FlattenCircle(precisePoint, 10.0);
						return result;
					}
				}

				if (lastCursorPoint.HasValue)
					result.Add(lastCursorPoint.Value);

				// If chart doesn't allow drag in given direction, curr point
				// should not be used in that direction.
				if ((chart.Behavior & Behavior.AllowXDrag) == 0)
				{
					result.Add(new Point(interactionStartPoint.Value.X, currPoint.Y));
				}
				else if ((chart.Behavior & Behavior.AllowYDrag) == 0)
				{
					result.Add(new Point(currPoint.X, interactionStartPoint.Value.Y));
				}
				else
				{
					result.Add(currPoint);
				}

				if (nextCursorPoint.HasValue)
					result.Add(nextCursorPoint.Value);

			}
			else if (chart is BarChart)
			{
				// If chart doesn't allow drag in given direction, behavior must be skipped.
				if ((chart.Behavior & Behavior.AllowYDrag) == 0)
				{
					if (!chart.isVertical)
						return result;
				}

				if ((chart.Behavior & Behavior.AllowXDrag) == 0)
				{
					if (chart.isVertical)
						return result;
				}

				if (lastCursorPoint.HasValue)
				{
					if (nextCursorPoint.HasValue)
					{
						result.Add(lastCursorPoint.Value);
						if (chart.isVertical)
						{
							result.Add(new Point(currPoint.X, lastCursorPoint.Value.Y));
							result.Add(new Point(currPoint.X, nextCursorPoint.Value.Y));
						}
						else
						{
							result.Add(new Point(lastCursorPoint.Value.X, currPoint.Y));
							result.Add(new Point(nextCursorPoint.Value.X, currPoint.Y));

						}
						result.Add(nextCursorPoint.Value);
					}
				}
			}
			return result;
		}

		private void UpdateCursorImage()
		{
			if ((chart.Behavior & Behavior.AllowXDrag) > 0
			 && (chart.Behavior & Behavior.AllowYDrag) > 0)
			{
				chart.Cursor = Cursors.SizeNWSE;
			}
			else if ((chart.Behavior & Behavior.AllowYDrag) > 0)
			{
				chart.Cursor = Cursors.SizeNS;
			}
			else
			{
				chart.Cursor = Cursors.SizeWE;
			}

		}
	}
}
