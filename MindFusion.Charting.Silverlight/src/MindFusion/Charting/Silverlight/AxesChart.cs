using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;
using App.Charts;

namespace MindFusion.Charting.Silverlight
{
    /// <summary>
    /// The order of these values matters wherever they are cast to int.
    /// </summary>
    enum AxisType
    {
        XAxis = 0,
        X2Axis,
        YAxis,
        Y2Axis,
    }

    enum LblPos
    {
        Up = 0,
        Down,
        Left,
        Right,
    }

    enum InfoCrossed
    {
        NextOnly = 0,
        PrevOnly,
        Both,
        NON,
    }

    enum DataType
    {
        Mix = 0,
        Negative,
        Positive,
    }

    enum MoveDirection
    { 
        X = 0,
        Y,
    }

    enum Order
    { 
        Reverse = 0,
        Right,
    }

    enum Move
    {
        yes = 0,
        no,
    }

   
     /// <summary>
     /// Starts at 1, so a default (zero) value matches no shape.
     /// </summary>
     enum ShapeElementType
     { 
        Circle = 1,
        Cross,
        Diamond,
        HorLine,
        InvertedTriangle,
        Square,
        Star,
        Triangle,
        Plus,
        VertLine

     }

    delegate void CanvasSizeInitializedEventHandler(object sender, CanvasSizeInitializedEventArgs e);


    delegate float RealAngle(float angle);
    delegate float RealAngleRttd(float angle, float rotation);

    interface IShapeCreator
    {
        Shape CreateShape();
    }

    enum SeriesDataType
    { XY = 0, XY2, X2Y, X2Y2}

	/// <summary>
	/// The base of the charts drawn against axes: it reads the series' values, scales the X, Y,
	/// X2 and Y2 axes, maps between data and canvas, lays out and draws the axes with their
	/// labels, and hands the mouse to the zoom or drag behavior that Behavior selects. The line
	/// and bar charts fill in the hooks of each layout step.
	/// </summary>
	public class AxesChart : Chart
	{
		/// <summary>
		/// Half the side of the square around a point or a bar end that the mouse hits.
		/// </summary>
		internal const double PointAreaRadius = 5;

		internal bool isHorizontal;

		/// <summary>
		/// The data point where bars start and areas close: zero, or the end of the range nearest
		/// to zero. The Y axis is drawn at its X; the X axis runs along the bottom of the plot,
		/// the X2 axis along its top and the Y2 axis along its right side.
		/// </summary>
		internal Point zeroPosition, zeroX2Position, zeroY2Position;

		/// <summary>
		/// The origin of the X2 axis; its Y is the baseline of areas drawn against X2.
		/// </summary>
		internal Point x2AxisOrigin;

		/// <summary>
		/// The label texts of each axis, and the labels built from them for the current layout.
		/// </summary>
		internal List<string> xLabels = new List<string>(), yLabels = new List<string>(),
			x2Labels = new List<string>(), y2Labels = new List<string>();
		internal List<RotatedLabel> XaxisLabels = new List<RotatedLabel>(), YaxisLabels = new List<RotatedLabel>(),
			X2axisLabels = new List<RotatedLabel>(), Y2axisLabels = new List<RotatedLabel>();

		/// <summary>
		/// The values of the splitter (grid) lines of each axis, in ascending order.
		/// </summary>
		internal List<double> splitterXAxisValues = new List<double>(), splitterYAxisValues = new List<double>(),
			splitterX2AxisValues = new List<double>(), splitterYAxis2Values = new List<double>();

		private BehaviorBase behavior;

		public AxesChart()
		{
			XAxisSettings = CreateAxisSettings();
			YAxisSettings = CreateAxisSettings();
			X2AxisSettings = CreateAxisSettings();
			Y2AxisSettings = CreateAxisSettings();
		}

		private AxisSettings CreateAxisSettings()
		{
			AxisSettings settings = new AxisSettings();
			settings.Chart = this;
			return settings;
		}

		public AxisSettings XAxisSettings { get; private set; }

		public AxisSettings YAxisSettings { get; private set; }

		public AxisSettings X2AxisSettings { get; private set; }

		public AxisSettings Y2AxisSettings { get; private set; }

		public static readonly DependencyProperty BehaviorProperty =
			DependencyProperty.Register("Behavior", typeof(Behavior), typeof(AxesChart),
				new PropertyMetadata(Behavior.DoNothing, OnBehaviorChanged));

		/// <summary>
		/// Gets or sets what the mouse does: zoom into a band of the plot, or drag a point or the
		/// end of a bar to change its value.
		/// </summary>
		public Behavior Behavior
		{
			get { return (Behavior)GetValue(BehaviorProperty); }
			set { SetValue(BehaviorProperty, value); }
		}

		private static void OnBehaviorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			AxesChart chart = (AxesChart)d;
			Behavior value = (Behavior)e.NewValue;
			if ((value & Behavior.ZoomChart) != 0)
				chart.behavior = new ZoomBehavior(chart);
			else if ((value & (Behavior.AllowXDrag | Behavior.AllowYDrag)) != 0)
				chart.behavior = new DragBehavior(chart);
			else
				chart.behavior = null;
			// Zooming clips the series to the plot, so the chart is drawn again.
			chart.UpdateChart();
		}

		#region names of the plot canvas and the plot rectangle

		internal Canvas chartCanvas
		{
			get { return Container; }
		}

		internal Canvas canvMain
		{
			get { return Container; }
		}

		internal Canvas _plotAreaCanvas
		{
			get { return Container; }
		}

		internal Canvas chartArea
		{
			get { return Container; }
		}

		internal ref Rect chartAreaRect
		{
			get { return ref chartBounds; }
		}

		internal ref Rect currRect
		{
			get { return ref chartBounds; }
		}

		internal ref Rect _plotAreaRect
		{
			get { return ref chartBounds; }
		}

		internal Point xAxisOrigin
		{
			get { return zeroPosition; }
		}

		internal bool Horizontal
		{
			get { return isHorizontal; }
		}

		/// <summary>
		/// True for horizontal bars, as Horizontal; the bar series name that flag isVertical too.
		/// </summary>
		internal bool isVertical
		{
			get { return isHorizontal; }
		}

		#endregion

		#region layout

		/// <summary>
		/// Reads the series' values, scales the axes, builds the labels and lays out the plot.
		/// </summary>
		internal override void Refresh()
		{
			base.Refresh();
			isHorizontal = IsHorizontal();
			UpdateSeriesValues();
			ScaleAxes();
			RebuildSeriesLabels();
			RefreshSeriesLayout();
		}

		/// <summary>
		/// Reads the values of each series from its data. A series without values on one of its
		/// axes gets category positions there, one step of that axis apart.
		/// </summary>
		internal virtual void UpdateSeriesValues()
		{
			double xStep = XAxisSettings.Interval > 0 ? XAxisSettings.Interval : 1;
			double yStep = YAxisSettings.Interval > 0 ? YAxisSettings.Interval : 1;
			foreach (ChartSeries item in Series)
			{
				AxesSeries series = item as AxesSeries;
				if (series != null)
					series.LoadValues(xStep, yStep);
			}
		}

		internal virtual void RebuildSeriesLabels()
		{
			UpdateSeriesLabels();
		}

		/// <summary>
		/// Builds the label texts of each axis from its LabelType.
		/// </summary>
		internal virtual void UpdateSeriesLabels()
		{
			foreach (AxisId axis in Axes)
			{
				AxisSettings settings = GetAxisSettings(axis);
				List<string> texts = GetLabelTexts(axis);
				texts.Clear();
				if (settings.LabelType == LabelType.Empty)
					continue;
				if (settings.HasLabelTexts)
				{
					texts.AddRange(settings.Labels);
					continue;
				}
				foreach (double value in GetLabelValues(axis))
					texts.Add(settings.FormatValue(value));
			}
		}

		internal virtual void RefreshSeriesLayout()
		{
			PrepareBarLayout();
		}

		/// <summary>
		/// Builds the axis labels and makes room for them and the axis titles around the plot.
		/// </summary>
		internal virtual void PrepareBarLayout()
		{
			double left = 0, top = 0, right = 0, bottom = 0;
			foreach (AxisId axis in Axes)
			{
				if (!IsAxisShown(axis))
				{
					GetAxisLabels(axis).Clear();
					continue;
				}
				CreateAxisLabels(axis);
				AxisSettings settings = GetAxisSettings(axis);
				double extent = settings.Tick + GetLabelsExtent(axis) + GetTitleSize(settings).Height;
				if (axis == AxisId.XAxis)
					bottom = extent;
				else if (axis == AxisId.X2Axis)
					top = extent;
				else if (axis == AxisId.YAxis)
					left = extent;
				else
					right = extent;
			}
			chartBounds = new Rect(chartBounds.X + left, chartBounds.Y + top,
				Math.Max(0, chartBounds.Width - left - right), Math.Max(0, chartBounds.Height - top - bottom));
		}

		/// <summary>
		/// Scales each axis from the sorted values of the series drawn against it, then finds
		/// its splitter values and where the axes cross.
		/// </summary>
		private void ScaleAxes()
		{
			foreach (AxisId axis in Axes)
			{
				AxisSettings settings = GetAxisSettings(axis);
				List<double> values = GetAxisValues(axis);
				settings.Scale(GetMinAxisValue(values, axis), GetMaxAxisValue(values, axis), IsCategoryAxis(axis) ? 1 : double.NaN);
				List<double> splitters = GetSplitters(axis);
				splitters.Clear();
				splitters.AddRange(settings.GetSplitterValues());
			}
			zeroPosition = new Point(Clamp(0, XAxisSettings), Clamp(0, YAxisSettings));
			zeroX2Position = new Point(Clamp(0, X2AxisSettings), YAxisSettings.ActualMax);
			zeroY2Position = new Point(XAxisSettings.ActualMax, Clamp(0, Y2AxisSettings));
			x2AxisOrigin = new Point(zeroX2Position.X, zeroPosition.Y);
		}

		private static double Clamp(double value, AxisSettings settings)
		{
			return Math.Min(Math.Max(value, settings.ActualMin), settings.ActualMax);
		}

		/// <summary>
		/// values holds every value of the axis in ascending order.
		/// </summary>
		internal virtual double GetMaxAxisValue(List<double> values, AxisId axis)
		{
			return GetMaximumValue(values, axis);
		}

		internal virtual double GetMinAxisValue(List<double> values, AxisId axis)
		{
			return GetMinimumValue(values, axis);
		}

		internal virtual double GetMaximumValue(List<double> values, AxisId axis)
		{
			return values.Count == 0 ? 0 : values[values.Count - 1];
		}

		internal virtual double GetMinimumValue(List<double> values, AxisId axis)
		{
			return values.Count == 0 ? 0 : values[0];
		}

		internal virtual bool IsHorizontal()
		{
			return false;
		}

		/// <summary>
		/// Whether the axis holds one category a step, as the positions of bars do, rather than
		/// a scale of values.
		/// </summary>
		internal virtual bool IsCategoryAxis(AxisId axis)
		{
			return false;
		}

		/// <summary>
		/// Builds the labels of an axis from its texts, each tagged with the data point it
		/// belongs at: the splitter values, or the data values for ChartData labels.
		/// </summary>
		internal virtual void CreateAxisLabels(AxisId axis)
		{
			AxisSettings settings = GetAxisSettings(axis);
			List<RotatedLabel> labels = GetAxisLabels(axis);
			List<string> texts = GetLabelTexts(axis);
			List<double> positions = GetLabelValues(axis);
			labels.Clear();
			for (int i = 0; i < texts.Count && i < positions.Count; i++)
			{
				RotatedLabel label = ChartUtilities.CreateRotatedLabel(texts[i], settings.LabelFontFamily,
					settings.LabelFontSize, settings.LabelFontStyle, settings.LabelFontWeight, GetRotationAngle(settings));
				if (axis == AxisId.XAxis)
					label.Tag = new Point(positions[i], zeroPosition.Y);
				else if (axis == AxisId.X2Axis)
					label.Tag = new Point(positions[i], zeroX2Position.Y);
				else if (axis == AxisId.YAxis)
					label.Tag = new Point(zeroPosition.X, positions[i]);
				else
					label.Tag = new Point(zeroY2Position.X, positions[i]);
				labels.Add(label);
			}
		}

		internal double GetRotationAngle(AxisSettings settings)
		{
			return settings.LabelRotationAngle;
		}

		#endregion

		#region rendering

		internal override void Render()
		{
			if (Container == null)
				return;
			base.Render();
			RenderContent();
		}

		internal virtual void RenderContent()
		{
			RenderBars();
		}

		/// <summary>
		/// Draws the grid lines at the splitter values of the X and Y axes.
		/// </summary>
		internal virtual void RenderBars()
		{
			Brush gridBrush = new SolidColorBrush(Color.FromArgb(255, 220, 220, 220));
			foreach (double x in splitterXAxisValues)
				AddLine(MapPoint(new Point(x, YAxisSettings.ActualMin)), MapPoint(new Point(x, YAxisSettings.ActualMax)), gridBrush);
			foreach (double y in splitterYAxisValues)
				AddLine(MapPoint(new Point(XAxisSettings.ActualMin, y)), MapPoint(new Point(XAxisSettings.ActualMax, y)), gridBrush);
		}

		/// <summary>
		/// Draws the axes over the series: each axis line with its ticks, labels and title.
		/// </summary>
		internal void CompleteRendering()
		{
			foreach (AxisId axis in Axes)
			{
				if (IsAxisShown(axis))
					DrawAxis(axis);
			}
		}

		private void DrawAxis(AxisId axis)
		{
			AxisSettings settings = GetAxisSettings(axis);
			bool alongX = axis == AxisId.XAxis || axis == AxisId.X2Axis;
			AxisPairing axes = GetAxisPairing(axis);
			// The X axis runs along the bottom of the plot and the Y axis along its left edge, in
			// the bands kept for their labels.
			Point origin = axis == AxisId.XAxis ? new Point(zeroPosition.X, YAxisSettings.ActualMin) :
				axis == AxisId.YAxis ? new Point(XAxisSettings.ActualMin, zeroPosition.Y) : axis == AxisId.X2Axis ? zeroX2Position : zeroY2Position;
			// Ticks and labels point away from the plot: down for X, left for Y, up for X2 and
			// right for Y2.
			double outward = axis == AxisId.XAxis || axis == AxisId.Y2Axis ? 1 : -1;
			Brush axisBrush = new SolidColorBrush(Colors.Black);

			if (alongX)
				AddLine(TransformPoint(new Point(settings.ActualMin, origin.Y), axes), TransformPoint(new Point(settings.ActualMax, origin.Y), axes), axisBrush);
			else
				AddLine(TransformPoint(new Point(origin.X, settings.ActualMin), axes), TransformPoint(new Point(origin.X, settings.ActualMax), axes), axisBrush);

			foreach (double value in GetSplitters(axis))
			{
				Point tick = TransformPoint(alongX ? new Point(value, origin.Y) : new Point(origin.X, value), axes);
				Point end = alongX ? new Point(tick.X, tick.Y + outward * settings.Tick) : new Point(tick.X + outward * settings.Tick, tick.Y);
				AddLine(tick, end, axisBrush);
			}

			foreach (RotatedLabel label in GetAxisLabels(axis))
			{
				label.Foreground = settings.LabelStroke;
				Point tag = (Point)label.Tag;
				Point p = TransformPoint(alongX ? new Point(tag.X, origin.Y) : new Point(origin.X, tag.Y), axes);
				Size size = ChartUtilities.CalculateRotatedLabelSize(label);
				if (alongX)
					PositionElement(label, p.X - size.Width / 2, outward > 0 ? p.Y + settings.Tick : p.Y - settings.Tick - size.Height);
				else
					PositionElement(label, outward > 0 ? p.X + settings.Tick : p.X - settings.Tick - size.Width, p.Y - size.Height / 2);
			}

			if (string.IsNullOrEmpty(settings.Title))
				return;
			TextBlock title = ChartUtilities.CreateLabel(settings.Title, FontFamily, FontSize, FontStyle, FontWeight, settings.TitleStroke);
			Size titleSize = ChartUtilities.CalculateLabelSize(title);
			double distance = settings.Tick + GetLabelsExtent(axis);
			if (axis == AxisId.XAxis)
				PositionElement(title, chartBounds.Left + (chartBounds.Width - titleSize.Width) / 2, chartBounds.Bottom + distance);
			else if (axis == AxisId.X2Axis)
				PositionElement(title, chartBounds.Left + (chartBounds.Width - titleSize.Width) / 2, chartBounds.Top - distance - titleSize.Height);
			else
			{
				// Y titles read upward; turned about their top-left corner, they span their
				// height to the right of x and their width above y.
				RotateTransform rotation = new RotateTransform();
				rotation.Angle = -90;
				title.RenderTransform = rotation;
				double x = axis == AxisId.YAxis ? chartBounds.Left - distance - titleSize.Height : chartBounds.Right + distance;
				PositionElement(title, x, chartBounds.Top + (chartBounds.Height + titleSize.Width) / 2);
			}
		}

		private void AddLine(Point from, Point to, Brush stroke)
		{
			System.Windows.Shapes.Line line = new System.Windows.Shapes.Line();
			line.X1 = from.X;
			line.Y1 = from.Y;
			line.X2 = to.X;
			line.Y2 = to.Y;
			line.Stroke = stroke;
			line.StrokeThickness = 1;
			Container.Children.Add(line);
		}

		internal void positionShape(UIElement element, double x, double y)
		{
			PositionElement(element, x, y);
		}

		internal void UpdateVisualChildPositionOnCanvas(UIElement element, double x, double y)
		{
			PositionElement(element, x, y);
		}

		#endregion

		#region mapping between data and canvas

		/// <summary>
		/// Maps a data point to the canvas with the given pair of axes; Y grows upward in data
		/// and downward on the canvas.
		/// </summary>
		internal Point TransformPoint(Point point, AxisPairing axes)
		{
			AxisSettings x = axes == AxisPairing.X2Y || axes == AxisPairing.X2Y2 ? X2AxisSettings : XAxisSettings;
			AxisSettings y = axes == AxisPairing.XY2 || axes == AxisPairing.X2Y2 ? Y2AxisSettings : YAxisSettings;
			return new Point(
				chartBounds.Left + (point.X - x.ActualMin) / (x.ActualMax - x.ActualMin) * chartBounds.Width,
				chartBounds.Bottom - (point.Y - y.ActualMin) / (y.ActualMax - y.ActualMin) * chartBounds.Height);
		}

		internal Point TransformPoint(Point point)
		{
			return TransformPoint(point, AxisPairing.XY);
		}

		internal Point MapPoint(Point point)
		{
			return TransformPoint(point, AxisPairing.XY);
		}

		/// <summary>
		/// Maps a point of a series that has no Y values, against the X and Y2 axes.
		/// </summary>
		internal Point ReverseTransformPoint(Point point)
		{
			return TransformPoint(point, AxisPairing.XY2);
		}

		internal double UnmapX(double x)
		{
			return XAxisSettings.ActualMin + (x - chartBounds.Left) / chartBounds.Width * (XAxisSettings.ActualMax - XAxisSettings.ActualMin);
		}

		internal double UnmapY(double y)
		{
			return YAxisSettings.ActualMin + (chartBounds.Bottom - y) / chartBounds.Height * (YAxisSettings.ActualMax - YAxisSettings.ActualMin);
		}

		internal double XAxisToDataValue(double x)
		{
			return UnmapX(x);
		}

		internal double YAxisToDataValue(double y)
		{
			return UnmapY(y);
		}

		/// <summary>
		/// Zooms into the band between two canvas points: the X axes for vertical charts, the Y
		/// axis for horizontal bars.
		/// </summary>
		internal void Zoom(Point start, Point end)
		{
			if (Horizontal)
				ZoomAxis(YAxisSettings, UnmapY(start.Y), UnmapY(end.Y));
			else
			{
				// X2 takes the same share of its own range as X.
				double x2Scale = (X2AxisSettings.ActualMax - X2AxisSettings.ActualMin) / (XAxisSettings.ActualMax - XAxisSettings.ActualMin);
				double x2Start = X2AxisSettings.ActualMin + (UnmapX(start.X) - XAxisSettings.ActualMin) * x2Scale;
				double x2End = X2AxisSettings.ActualMin + (UnmapX(end.X) - XAxisSettings.ActualMin) * x2Scale;
				ZoomAxis(X2AxisSettings, x2Start, x2End);
				ZoomAxis(XAxisSettings, UnmapX(start.X), UnmapX(end.X));
			}
			UpdateChart();
		}

		private static void ZoomAxis(AxisSettings settings, double from, double to)
		{
			if (from == to)
				return;
			settings.ZoomMin = Math.Min(from, to);
			settings.ZoomMax = Math.Max(from, to);
		}

		#endregion

		#region axes

		private static readonly AxisId[] Axes = { AxisId.XAxis, AxisId.X2Axis, AxisId.YAxis, AxisId.Y2Axis };

		private AxisSettings GetAxisSettings(AxisId axis)
		{
			switch (axis)
			{
				case AxisId.XAxis: return XAxisSettings;
				case AxisId.X2Axis: return X2AxisSettings;
				case AxisId.YAxis: return YAxisSettings;
				default: return Y2AxisSettings;
			}
		}

		private List<string> GetLabelTexts(AxisId axis)
		{
			switch (axis)
			{
				case AxisId.XAxis: return xLabels;
				case AxisId.X2Axis: return x2Labels;
				case AxisId.YAxis: return yLabels;
				default: return y2Labels;
			}
		}

		private List<RotatedLabel> GetAxisLabels(AxisId axis)
		{
			switch (axis)
			{
				case AxisId.XAxis: return XaxisLabels;
				case AxisId.X2Axis: return X2axisLabels;
				case AxisId.YAxis: return YaxisLabels;
				default: return Y2axisLabels;
			}
		}

		private List<double> GetSplitters(AxisId axis)
		{
			switch (axis)
			{
				case AxisId.XAxis: return splitterXAxisValues;
				case AxisId.X2Axis: return splitterX2AxisValues;
				case AxisId.YAxis: return splitterYAxisValues;
				default: return splitterYAxis2Values;
			}
		}

		private static AxisPairing GetAxisPairing(AxisId axis)
		{
			switch (axis)
			{
				case AxisId.X2Axis: return AxisPairing.X2Y;
				case AxisId.Y2Axis: return AxisPairing.XY2;
				default: return AxisPairing.XY;
			}
		}

		private static List<double> GetSeriesValues(AxesSeries series, AxisId axis)
		{
			switch (axis)
			{
				case AxisId.XAxis: return series.XValues;
				case AxisId.X2Axis: return series.X2Values;
				case AxisId.YAxis: return series.YValues;
				default: return series.Y2Values;
			}
		}

		/// <summary>
		/// Every value of the series on an axis, in ascending order.
		/// </summary>
		private List<double> GetAxisValues(AxisId axis)
		{
			List<double> values = new List<double>();
			foreach (ChartSeries item in Series)
			{
				AxesSeries series = item as AxesSeries;
				if (series != null)
					values.AddRange(GetSeriesValues(series, axis));
			}
			values.Sort();
			return values;
		}

		/// <summary>
		/// Where the labels of an axis go: at the values of the first series with values on it
		/// for ChartData labels and Labels texts, label i at point i; at the splitter values
		/// otherwise.
		/// </summary>
		private List<double> GetLabelValues(AxisId axis)
		{
			AxisSettings settings = GetAxisSettings(axis);
			if (settings.LabelType == LabelType.ChartData || settings.HasLabelTexts)
			{
				foreach (ChartSeries item in Series)
				{
					AxesSeries series = item as AxesSeries;
					if (series != null && GetSeriesValues(series, axis).Count > 0)
						return GetSeriesValues(series, axis);
				}
				return new List<double>();
			}
			return GetSplitters(axis);
		}

		/// <summary>
		/// The X and Y axes are always shown; X2 and Y2 when a series is drawn against them.
		/// </summary>
		private bool IsAxisShown(AxisId axis)
		{
			if (axis == AxisId.XAxis || axis == AxisId.YAxis)
				return true;
			foreach (ChartSeries item in Series)
			{
				AxesSeries series = item as AxesSeries;
				if (series == null)
					continue;
				if (axis == AxisId.X2Axis && (series.ActiveAxes == AxisPairing.X2Y || series.ActiveAxes == AxisPairing.X2Y2))
					return true;
				if (axis == AxisId.Y2Axis && (series.ActiveAxes == AxisPairing.XY2 || series.ActiveAxes == AxisPairing.X2Y2))
					return true;
			}
			return false;
		}

		/// <summary>
		/// The room the labels of an axis take across it: their height for X axes, their width
		/// for Y axes.
		/// </summary>
		private double GetLabelsExtent(AxisId axis)
		{
			double extent = 0;
			foreach (RotatedLabel label in GetAxisLabels(axis))
			{
				Size size = ChartUtilities.CalculateRotatedLabelSize(label);
				extent = Math.Max(extent, axis == AxisId.XAxis || axis == AxisId.X2Axis ? size.Height : size.Width);
			}
			return extent;
		}

		private Size GetTitleSize(AxisSettings settings)
		{
			if (string.IsNullOrEmpty(settings.Title))
				return new Size(0, 0);
			return ChartUtilities.CalculateLabelSize(settings.Title, FontFamily, FontSize, FontStyle, FontWeight);
		}

		#endregion

		#region mouse

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			if (behavior != null && Container != null)
				behavior.OnMouseLeftButtonDown(e.GetPosition(Container));
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (behavior != null && Container != null)
				behavior.OnMouseMove(e.GetPosition(Container));
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			if (behavior != null && Container != null)
				behavior.OnMouseUp(e.GetPosition(Container));
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			if (behavior != null && Container != null)
				behavior.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			if (behavior != null && Container != null)
				behavior.OnMouseLeave(e);
		}

		/// <summary>
		/// Whether the mouse is over a point of a line or the end of a bar.
		/// </summary>
		internal virtual bool IsPointOnSeries(Point point)
		{
			return HasBarAt(point);
		}

		internal virtual bool HasBarAt(Point point)
		{
			return false;
		}

		/// <summary>
		/// The canvas point before the one under the mouse: the previous point of a line, or
		/// the bottom corner of a bar's end.
		/// </summary>
		internal virtual Point? GetPreviousPointAt(Point point)
		{
			return GetBarBottomAnchor(point);
		}

		internal virtual Point? GetBarBottomAnchor(Point point)
		{
			return null;
		}

		/// <summary>
		/// The canvas point after the one under the mouse: the next point of a line, or the top
		/// corner of a bar's end.
		/// </summary>
		internal virtual Point? GetNextPointAt(Point point)
		{
			return GetBarTopAnchor(point);
		}

		internal virtual Point? GetBarTopAnchor(Point point)
		{
			return null;
		}

		/// <summary>
		/// Writes the data value at the drop point into the point or bar under hit.
		/// </summary>
		internal virtual void MovePointToData(Point hit, Point drop)
		{
			MoveBarValue(hit, drop);
		}

		internal virtual void MoveBarValue(Point from, Point to)
		{
		}

		internal bool ContainsPoint(Point point)
		{
			return IsPointOnSeries(point);
		}

		internal bool CheckBehaviorBounds(Point point)
		{
			return IsPointOnSeries(point);
		}

		internal Point? getPrevPoint(Point point)
		{
			return GetPreviousPointAt(point);
		}

		internal Point? ConstrainMouseX(Point point)
		{
			return GetPreviousPointAt(point);
		}

		internal Point? getNextPoint(Point point)
		{
			return GetNextPointAt(point);
		}

		internal Point? ConstrainMouseY(Point point)
		{
			return GetNextPointAt(point);
		}

		internal void updateData(Point from, Point to)
		{
			MovePointToData(from, to);
		}

		internal void PerformPointAreaBehavior(Point from, Point to)
		{
			MovePointToData(from, to);
		}

		/// <summary>
		/// Lays the chart out again, after a drop or when the mouse leaves it.
		/// </summary>
		internal void CalculateSize()
		{
			if (Container == null)
				return;
			ResetState();
			Refresh();
		}

		/// <summary>
		/// Draws the layout again.
		/// </summary>
		internal void AddElements()
		{
			Render();
		}

		internal void HighlightIntersectingAreaPoints()
		{
			UpdateChart();
		}

		/// <summary>
		/// The chart shows no tool tip, so there is none to hide.
		/// </summary>
		internal void HideToolTip()
		{
		}

		#endregion

		/// <summary>
		/// The text of the property path of a data item, or of the item itself when it has no
		/// such property.
		/// </summary>
		internal string GetDataMemberValue(object item, string path)
		{
			if (item == null)
				return string.Empty;
			System.Reflection.PropertyInfo info = item.GetType().GetProperty(path);
			object value = info != null ? info.GetValue(item, null) : item;
			return value != null ? value.ToString() : string.Empty;
		}
	}
}
