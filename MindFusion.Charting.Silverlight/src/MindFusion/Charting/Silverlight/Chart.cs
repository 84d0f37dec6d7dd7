using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace MindFusion.Charting.Silverlight
{
	/// <summary>
	/// The base of the chart controls. Its template holds a PlotArea, whose canvas the chart draws
	/// into. Each resize of the plot area, and each change of the series, their data or the
	/// DataSource, lays the chart out again: ResetState clears the last layout, Refresh computes
	/// the new one and Render draws it.
	/// </summary>
	[TemplatePart(Name = "PlotArea", Type = typeof(PlotArea))]
	public class Chart : Control
	{
		/// <summary>
		/// The canvas that the plot area's template holds; null until the template is applied.
		/// </summary>
		internal Canvas Container;

		/// <summary>
		/// The area the chart draws into, in canvas coordinates. Refresh starts it at the whole
		/// canvas, and the layout of the derived charts shrinks and moves it to fit their labels.
		/// </summary>
		internal Rect chartBounds;

		private Size canvasSize;
		private PlotArea plotArea;
		private readonly ChartSeriesCollection series;

		public Chart()
		{
			DefaultStyleKey = typeof(Chart);
			series = new ChartSeriesCollection();
			series.CollectionChanged += OnSeriesCollectionChanged;
		}

		/// <summary>
		/// Gets the series of the chart.
		/// </summary>
		public ChartSeriesCollection Series
		{
			get { return series; }
		}

		public static readonly DependencyProperty DataSourceProperty =
			DependencyProperty.Register("DataSource", typeof(IEnumerable), typeof(Chart),
				new PropertyMetadata(null, OnDataChanged));

		public static readonly DependencyProperty TitleProperty =
			DependencyProperty.Register("Title", typeof(string), typeof(Chart),
				new PropertyMetadata(string.Empty));

		public static readonly DependencyProperty TitleFontSizeProperty =
			DependencyProperty.Register("TitleFontSize", typeof(double), typeof(Chart),
				new PropertyMetadata(12.0));

		/// <summary>
		/// Gets or sets the items whose properties the series' Path properties name.
		/// </summary>
		public IEnumerable DataSource
		{
			get { return (IEnumerable)GetValue(DataSourceProperty); }
			set { SetValue(DataSourceProperty, value); }
		}

		/// <summary>
		/// Gets or sets the title shown above the plot area.
		/// </summary>
		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		public double TitleFontSize
		{
			get { return (double)GetValue(TitleFontSizeProperty); }
			set { SetValue(TitleFontSizeProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			if (plotArea != null)
			{
				plotArea.PlotAreaCanvasInitialized -= OnPlotAreaCanvasInitialized;
				plotArea.CanvasSizeInitialized -= OnCanvasSizeInitialized;
			}
			plotArea = GetTemplateChild("PlotArea") as PlotArea;
			if (plotArea != null)
			{
				plotArea.PlotAreaCanvasInitialized += OnPlotAreaCanvasInitialized;
				plotArea.CanvasSizeInitialized += OnCanvasSizeInitialized;
			}
		}

		private void OnPlotAreaCanvasInitialized(object sender, CanvasInitializedEventArgs e)
		{
			Container = e.Canvas;
			UpdateChart();
		}

		private void OnCanvasSizeInitialized(object sender, CanvasSizeInitializedEventArgs e)
		{
			canvasSize = e.Size;
			UpdateChart();
		}

		private void OnSeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
			{
				foreach (ChartSeries item in e.OldItems)
					item.PropertyChanged -= OnSeriesPropertyChanged;
			}
			if (e.NewItems != null)
			{
				foreach (ChartSeries item in e.NewItems)
					item.PropertyChanged += OnSeriesPropertyChanged;
			}
			UpdateChart();
		}

		private void OnSeriesPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateChart();
		}

		/// <summary>
		/// Lays the chart out and draws it, once the plot area has given its canvas.
		/// </summary>
		internal void UpdateChart()
		{
			if (Container == null)
				return;
			ResetState();
			Refresh();
			Render();
		}

		protected internal static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Chart chart = d as Chart;
			if (chart != null)
				chart.UpdateChart();
		}

		/// <summary>
		/// Clears the state of the last layout.
		/// </summary>
		internal virtual void ResetState()
		{
			foreach (ChartSeries item in Series)
				item.Reset();
		}

		/// <summary>
		/// Computes the layout; it starts from the whole canvas.
		/// </summary>
		internal virtual void Refresh()
		{
			chartBounds = new Rect(0, 0, canvasSize.Width, canvasSize.Height);
		}

		/// <summary>
		/// Draws the layout; the base removes what the last call drew.
		/// </summary>
		internal virtual void Render()
		{
			Container.Children.Clear();
		}

		/// <summary>
		/// Places an element on the canvas at x, y.
		/// </summary>
		internal void PositionElement(UIElement element, double x, double y)
		{
			Canvas.SetLeft(element, x);
			Canvas.SetTop(element, y);
			Container.Children.Add(element);
		}
	}
}
