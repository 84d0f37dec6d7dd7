using System;
using System.Windows;

namespace MindFusion.Charting.Silverlight
{
	/// <summary>
	/// Carries the new size of a plot area; it is raised on every resize.
	/// </summary>
	public class CanvasSizeInitializedEventArgs : EventArgs
	{
		public CanvasSizeInitializedEventArgs(Size size)
		{
			Size = size;
		}

		public Size Size { get; private set; }
	}
}
