/*
 * Lets the user drag a line point or the end of a bar to a new value. A press over a series point
 * records the start and puts a translucent red polyline on the plot canvas. Each move redraws that
 * preview from the chart's previous and next anchors of the start point through the mouse, held to
 * the axes that the Behavior flags allow. A release removes the preview, writes the value through
 * the chart, lays the chart out again and redraws it, and leaving the chart also lays it out and
 * redraws it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Input;

namespace MindFusion.Charting.Silverlight
{
    class DragBehavior : BehaviorBase
    {
        private Polyline _poly;

        public DragBehavior(AxesChart chart)
            : base(chart)
        { }

        protected internal override void OnMouseLeftButtonDown(Point mousePosition)
        {
            // A press away from a point or bar end starts nothing.
            if (!this.Chart.ContainsPoint(mousePosition))
                return;
            
            // The start is set before the base call, whose own check then finds a value, so each
            // press on a point replaces an earlier start.
            interactionStartPoint = mousePosition;
            base.OnMouseLeftButtonDown(mousePosition);
            if (_poly == null)
            {
                _poly = new Polyline();
                _poly.Stroke = new SolidColorBrush(Color.FromArgb(100, 255, 0, 0));
            }

            // The polyline is added only when it is missing, because the same element can't be
            // added to the canvas twice.
            if (!this.Chart._plotAreaCanvas.Children.Contains(_poly))
                this.Chart._plotAreaCanvas.Children.Add(_poly);

            ChangeCursor();
        }

        protected internal override void OnMouseMove(Point mousePosition)
        {
            // Hovering over a point shows the resize cursor; elsewhere the cursor is reset unless
            // a drag is under way.
            if (this.Chart.ContainsPoint(mousePosition))
                ChangeCursor();
            else
                if (!interactionStartPoint.HasValue)
                    this.Chart.Cursor = null;
           
            if (_poly == null || !interactionStartPoint.HasValue)
                return;

            base.OnMouseMove(mousePosition);

            // The anchors are looked up at the start point, not at the mouse, so the preview stays
            // tied to the picked point.
            Point? prevPoint = this.Chart.getPrevPoint(interactionStartPoint.Value);
            Point? nextPoint = this.Chart.getNextPoint(interactionStartPoint.Value);
            _poly.Points = preparePoints(prevPoint, mousePosition, nextPoint);

            _poly.UpdateLayout();
        }

        protected internal override void OnMouseUp(Point mousePosition)
        {
            if (!interactionStartPoint.HasValue || _poly == null)
                return;

            if (this.Chart._plotAreaCanvas.Children.Contains(_poly))
            {
                this.Chart._plotAreaCanvas.Children.Remove(_poly);
                // Cleared so that the next press builds a fresh polyline.
                _poly = null;
            }

            // The value is written first; CalculateSize then resets and rescales the chart, and
            // AddElements draws the new layout.
            this.Chart.updateData(interactionStartPoint.Value, mousePosition);
            this.Chart.CalculateSize();
            this.Chart.AddElements();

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
            this.Chart.Cursor = null;
            this.Chart.CalculateSize();
            this.Chart.AddElements();
        }

        private PointCollection preparePoints(Point? prevPoint, Point position, Point? nextPoint)
        {
            PointCollection plygn = new PointCollection();
            Point center;        

            if (this.Chart is LineChart)
            {
                if (nextPoint.HasValue && prevPoint.HasValue && nextPoint.Value == prevPoint.Value)
                {
                    center = new Point(interactionStartPoint.Value.X, interactionStartPoint.Value.Y);

                    // When the two anchors coincide, a small circle marks the point instead of a
                    // line. Its center is offset by 5 on each axis and follows the mouse only
                    // along the axes whose drag flag is set.
                    if ((Chart.Behavior & Behavior.AllowXDrag) == 0)
                        center = new Point((interactionStartPoint.Value.X - 5), (position.Y - 5));
                    else if ((Chart.Behavior & Behavior.AllowYDrag) == 0)
                        center = new Point((position.X - 5), (interactionStartPoint.Value.Y - 5));
                    else
                        center = new Point((position.X - 5), (position.Y - 5));

                    plygn = Utilities.FlattenCircle(center, 10);
                }
                else
                {
                    if (prevPoint.HasValue) plygn.Add(prevPoint.Value);

                    // A drag behavior is made only when AllowXDrag or AllowYDrag is set, so the
                    // last branch is the case where both are set.
                    if ((Chart.Behavior & Behavior.AllowXDrag) == 0)
                        plygn.Add(new Point(interactionStartPoint.Value.X, position.Y));
                    else if ((Chart.Behavior & Behavior.AllowYDrag) == 0)
                        plygn.Add(new Point(position.X, interactionStartPoint.Value.Y));
                    else
                        plygn.Add(position);

                    if (nextPoint.HasValue) plygn.Add(nextPoint.Value);
                }

            }
            else
                if (this.Chart is BarChart)
                {
                    // Bars move only along their value axis, Y for vertical bars and X for
                    // horizontal ones; without that flag the preview stays empty.
                    if ((Chart.Behavior & Behavior.AllowYDrag) == 0 && !Chart.Horizontal) return plygn;
                    if ((Chart.Behavior & Behavior.AllowXDrag) == 0 && Chart.Horizontal) return plygn;

                    // Outlines the bar end moved to the mouse. For a vertical bar with anchors
                    // (40,100) and (60,100) and the mouse at y 80, the points are (40,100),
                    // (40,80), (60,80) and (60,100).
                    if (prevPoint.HasValue && nextPoint.HasValue)
                    {
                        plygn.Add(prevPoint.Value);

                        if (Chart.Horizontal)
                        {
                            plygn.Add(new Point(position.X, prevPoint.Value.Y));
                            plygn.Add(new Point(position.X, nextPoint.Value.Y));
                        }
                        else
                        {
                            plygn.Add(new Point(prevPoint.Value.X, position.Y));
                            plygn.Add(new Point(nextPoint.Value.X, position.Y));
                        }

                        plygn.Add(nextPoint.Value);
                    }
                }

            return plygn;
        }

        private void ChangeCursor()
        {
            // Both flags give the diagonal cursor, Y alone gives the vertical one, and otherwise
            // the cursor is horizontal.
            if (((int)Chart.Behavior & (int)Behavior.AllowYDrag) > 0
              && ((int)Chart.Behavior & (int)Behavior.AllowXDrag) > 0)
                Chart.Cursor = Cursors.SizeNWSE;
            else if (((int)Chart.Behavior & (int)Behavior.AllowYDrag) > 0)
                Chart.Cursor = Cursors.SizeNS;
            else
                Chart.Cursor = Cursors.SizeWE;
        }
    }
}
