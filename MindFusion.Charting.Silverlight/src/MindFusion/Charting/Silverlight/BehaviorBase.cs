/*
 * Tracks one mouse interaction on an AxesChart. A press records the start point only when none is
 * pending, and a release or CancelDrag clears it. The move, enter and leave hooks do nothing here;
 * the zoom and drag behaviors override them.
 */
using System.Windows;
using System.Windows.Input;

namespace MindFusion.Charting.Silverlight
{
    class BehaviorBase
    {
        private AxesChart _chart;
        protected Point? interactionStartPoint = null;

        public BehaviorBase(AxesChart chart)
        {
            _chart = chart;
        }

        protected internal virtual void OnMouseLeftButtonDown(Point mousePosition)
        {
            // A second press before a release keeps the first start point.
            if (!interactionStartPoint.HasValue)
            {
                interactionStartPoint = mousePosition;
            }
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

        internal void CancelDrag()
        {
            interactionStartPoint = null;
        }

        public AxesChart Chart
        {
            get { return _chart; }
        }
    }
}
