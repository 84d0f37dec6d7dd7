/*
 * Lets the user pick a band of the plot to zoom into. A press inside the plot rectangle records
 * the start and puts a translucent gray rectangle on the plot canvas. Moves stretch it over the
 * full plot height from the start X to the mouse X, held inside the plot's left and right edges. A
 * release removes it, clamps the end point to the plot and passes both points to the chart's Zoom,
 * which sets the zoom range and redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Input;

namespace MindFusion.Charting.Silverlight
{
    class ZoomBehavior : BehaviorBase
    {
        private Rectangle _zoomRect;
        
        public ZoomBehavior(AxesChart chart) : base(chart){ }

        protected internal override void OnMouseLeftButtonDown(Point mousePosition)
        {
            // A press outside the plot area records no start point.
            Rect plotAreaRect = this.Chart._plotAreaRect;
            if (!plotAreaRect.Contains(new Point(mousePosition.X, mousePosition.Y)))
                return;

            base.OnMouseLeftButtonDown(mousePosition);

            if (_zoomRect == null)
            {
                _zoomRect = new Rectangle();
                _zoomRect.Fill = new SolidColorBrush(Color.FromArgb(100, 100, 100, 100));
            }

            if (!this.Chart._plotAreaCanvas.Children.Contains(_zoomRect))
                this.Chart._plotAreaCanvas.Children.Add(_zoomRect); 
        }

        protected internal override void OnMouseMove(Point mousePosition)
        {
            base.OnMouseMove(mousePosition);
            // No rectangle exists before the first press inside the plot or after a release, so
            // moves then do nothing.
            if (_zoomRect == null)
                return;

            Rect plotAreaRect = this.Chart._plotAreaRect;
            Rect rect = Rect.Empty;

            if (plotAreaRect.Contains(mousePosition))
                ChangeCursor();

            if (interactionStartPoint.HasValue)
            {
                double x = 0, w = 0;

                // For example, with the start at x 100, the mouse at 400 and the plot's right edge
                // at 350, the band starts at 100 and is 250 wide; a mouse left of the plot starts
                // the band at the plot's left edge.
                if (interactionStartPoint.Value.X < mousePosition.X)
                {
                    x = interactionStartPoint.Value.X;
                    w = Math.Abs(Math.Min(mousePosition.X, plotAreaRect.Right) - x);
                }
                else
                {
                    x = Math.Max(mousePosition.X, plotAreaRect.X);
                    w = Math.Abs(interactionStartPoint.Value.X - x);
                }

                rect = new Rect(x, plotAreaRect.Y, w, plotAreaRect.Height);
            }

            Canvas.SetLeft(_zoomRect, rect.X);
            Canvas.SetTop(_zoomRect, rect.Y);
            _zoomRect.Width = rect.Width;
            _zoomRect.Height = rect.Height;

            _zoomRect.UpdateLayout();
        }

        protected internal override void OnMouseUp(Point mousePosition)
        {
            if (!interactionStartPoint.HasValue)
                return;

            if (_zoomRect == null)
                return;

            if (this.Chart._plotAreaCanvas.Children.Contains(_zoomRect))
            {
                this.Chart._plotAreaCanvas.Children.Remove(_zoomRect);
                // Cleared so that the next press builds a new rectangle.
                _zoomRect = null;
            }
            Rect plotAreaRect = this.Chart._plotAreaRect;
            //check plotAreaRect borders
            if (this.Chart.Horizontal)
            {
                // Only the coordinate the chart zooms along is clamped, Y for horizontal bars and
                // X otherwise, and the int cast drops its fraction: 420.7 with a right edge of 400
                // becomes 400, and 123.9 becomes 123.
                mousePosition.Y = (int)Math.Max(plotAreaRect.Y, mousePosition.Y);
                mousePosition.Y = (int)Math.Min(plotAreaRect.Bottom, mousePosition.Y);
            }
            else
            {
                mousePosition.X = (int)Math.Max(plotAreaRect.X, mousePosition.X);
                mousePosition.X = (int)Math.Min(plotAreaRect.Right, mousePosition.X);
            }
            // The start needs no clamp, because a press is taken only inside the plot.
            this.Chart.Zoom(interactionStartPoint.Value, mousePosition);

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
        }

        private void ChangeCursor()
        {
        }

        private void RestoreCursor()
        {
        }
    }
}
