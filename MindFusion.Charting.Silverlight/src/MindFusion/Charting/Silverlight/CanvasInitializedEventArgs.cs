using System;
using System.Windows.Controls;

namespace MindFusion.Charting.Silverlight
{
	/// <summary>
	/// Carries the canvas that a plot area's template holds; it is null when the template has no
	/// Canvas named PlotAreaCanvas.
	/// </summary>
	public class CanvasInitializedEventArgs : EventArgs
	{
		public CanvasInitializedEventArgs(Canvas canvas)
		{
			Canvas = canvas;
		}

		public Canvas Canvas { get; private set; }
	}
}
