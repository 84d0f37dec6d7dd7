/*
 * Control that uses events to announce the Canvas named PlotAreaCanvas once its template is
 * applied, and each new size whenever it is resized; handlers attached later miss earlier
 * notifications.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace MindFusion.Charting.Silverlight
{
	[TemplatePart(Name = "PlotAreaCanvas", Type = typeof(Canvas))]
	public class PlotArea : Control
	{
		public delegate void CanvasInitializedHandler(object sender, CanvasInitializedEventArgs e);
		public delegate void CanvasSizeInitializedHandler(object sender, CanvasSizeInitializedEventArgs e);


		public event CanvasInitializedHandler PlotAreaCanvasInitialized;
		public event CanvasSizeInitializedHandler CanvasSizeInitialized;


		public PlotArea()
			: base()
		{
			this.DefaultStyleKey = typeof(PlotArea);
			this.SizeChanged += new SizeChangedEventHandler(PlotArea_SizeChanged);
		}

		private void PlotArea_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			var eventArg = new CanvasSizeInitializedEventArgs(e.NewSize);

			// The local copy keeps a handler that is removed between the check and the call from
			// causing a null call.
			var handler = CanvasSizeInitialized;
			if (handler != null)
				handler(this, eventArg);
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// This yields null when the template has no Canvas of that name, and the event still
			// fires with null.
			var canvas = this.GetTemplateChild("PlotAreaCanvas") as Canvas;
			var eventArg = new CanvasInitializedEventArgs(canvas);

			var handler = PlotAreaCanvasInitialized;
			if (handler != null)
				handler(this, eventArg);
		}
	}
}
