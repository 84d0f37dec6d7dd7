using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using App.Charts;

namespace MindFusion.Charting.Silverlight
{
	/// <summary>
	/// The scale and the labels of one axis of an axes chart. MinValue, MaxValue and Interval
	/// are worked out from the data while they are NaN. Date axes carry OLE Automation dates.
	/// </summary>
	public class AxisSettings : DependencyObject
	{
		public AxisSettings()
		{
			Labels = new StringCollection();
		}

		/// <summary>
		/// The chart that owns these settings and lays itself out again when one changes.
		/// </summary>
		internal AxesChart Chart;

		/// <summary>
		/// The scale of the current layout; a zoom range, where set, replaces the data range.
		/// </summary>
		internal double ActualMin, ActualMax;
		internal double actualInterval = 1;
		internal double ZoomMin = double.NaN, ZoomMax = double.NaN;

		/// <summary>
		/// Gets the step between splitter lines that the current layout uses: Interval if it is
		/// set, otherwise one worked out from the range.
		/// </summary>
		public double ActualInterval
		{
			get { return actualInterval; }
		}

		/// <summary>
		/// The text of a label at value: a date formatted with LabelFormat for date axes, and a
		/// number formatted with it otherwise.
		/// </summary>
		internal string FormatValue(double value)
		{
			if (ValueFormat == ValueFormat.DateTime)
				return ChartUtilities.FormatDateTime(value, string.IsNullOrEmpty(LabelFormat) ? "d" : LabelFormat);
			return value.ToString(LabelFormat);
		}

		/// <summary>
		/// Sets the scale from the sorted values of the axis. Number axes take in zero, the
		/// value bars start from; an automatic end is rounded out to a whole step. Without an
		/// Interval, a category axis steps by categoryStep and a value axis (NaN) works its step
		/// out from the range.
		/// </summary>
		internal void Scale(double min, double max, double categoryStep)
		{
			bool zoomed = !double.IsNaN(ZoomMin);
			if (ValueFormat == ValueFormat.Number)
			{
				min = Math.Min(min, 0);
				max = Math.Max(max, 0);
			}
			if (!double.IsNaN(MinValue))
				min = MinValue;
			if (!double.IsNaN(MaxValue))
				max = MaxValue;
			if (zoomed)
			{
				min = ZoomMin;
				max = ZoomMax;
			}

			actualInterval = Interval > 0 ? Interval : categoryStep > 0 ? categoryStep : ChartUtilities.CalculateBiggerRoundNumber((max - min) / 10);
			if (actualInterval <= 0)
				actualInterval = 1;
			if (double.IsNaN(MinValue) && !zoomed)
				min = Math.Floor(min / actualInterval) * actualInterval;
			if (double.IsNaN(MaxValue) && !zoomed)
				max = Math.Ceiling(max / actualInterval) * actualInterval;
			if (max <= min)
				max = min + actualInterval;
			ActualMin = min;
			ActualMax = max;
		}

		/// <summary>
		/// The values of the splitter lines, one step apart from the start of the scale.
		/// </summary>
		internal List<double> GetSplitterValues()
		{
			List<double> values = new List<double>();
			for (int i = 0; ActualMin + i * actualInterval <= ActualMax + actualInterval * 1e-9; i++)
				values.Add(ActualMin + i * actualInterval);
			return values;
		}

		private static DependencyProperty Register(string name, Type type, object defaultValue)
		{
			return DependencyProperty.Register(name, type, typeof(AxisSettings),
				new PropertyMetadata(defaultValue, OnSettingChanged));
		}

		private static void OnSettingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			AxisSettings settings = (AxisSettings)d;
			if (settings.Chart != null)
				settings.Chart.UpdateChart();
		}

		public static readonly DependencyProperty IntervalProperty = Register("Interval", typeof(double), double.NaN);
		public static readonly DependencyProperty MinValueProperty = Register("MinValue", typeof(double), double.NaN);
		public static readonly DependencyProperty MaxValueProperty = Register("MaxValue", typeof(double), double.NaN);
		public static readonly DependencyProperty ValueFormatProperty = Register("ValueFormat", typeof(ValueFormat), ValueFormat.Number);
		public static readonly DependencyProperty LabelTypeProperty = Register("LabelType", typeof(LabelType), LabelType.AutoScale);
		public static readonly DependencyProperty LabelFormatProperty = Register("LabelFormat", typeof(string), null);
		public static readonly DependencyProperty LabelsProperty = Register("Labels", typeof(StringCollection), null);
		public static readonly DependencyProperty LabelRotationAngleProperty = Register("LabelRotationAngle", typeof(double), 0.0);
		public static readonly DependencyProperty LabelFontFamilyProperty = Register("LabelFontFamily", typeof(FontFamily), new FontFamily("Verdana"));
		public static readonly DependencyProperty LabelFontSizeProperty = Register("LabelFontSize", typeof(double), 10.0);
		public static readonly DependencyProperty LabelFontStyleProperty = Register("LabelFontStyle", typeof(FontStyle), FontStyles.Normal);
		public static readonly DependencyProperty LabelFontWeightProperty = Register("LabelFontWeight", typeof(FontWeight), FontWeights.Normal);
		public static readonly DependencyProperty LabelStrokeProperty = Register("LabelStroke", typeof(Brush), new SolidColorBrush(Colors.Black));
		public static readonly DependencyProperty TitleProperty = Register("Title", typeof(string), string.Empty);
		public static readonly DependencyProperty TitleStrokeProperty = Register("TitleStroke", typeof(Brush), new SolidColorBrush(Colors.Black));
		public static readonly DependencyProperty TickProperty = Register("Tick", typeof(double), 5.0);

		/// <summary>
		/// Gets or sets the step between splitter lines; NaN works it out from the range.
		/// </summary>
		public double Interval
		{
			get { return (double)GetValue(IntervalProperty); }
			set { SetValue(IntervalProperty, value); }
		}

		/// <summary>
		/// Gets or sets the start of the axis; NaN takes it from the data.
		/// </summary>
		public double MinValue
		{
			get { return (double)GetValue(MinValueProperty); }
			set { SetValue(MinValueProperty, value); }
		}

		/// <summary>
		/// Gets or sets the end of the axis; NaN takes it from the data.
		/// </summary>
		public double MaxValue
		{
			get { return (double)GetValue(MaxValueProperty); }
			set { SetValue(MaxValueProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the axis values are numbers or OLE Automation dates.
		/// </summary>
		public ValueFormat ValueFormat
		{
			get { return (ValueFormat)GetValue(ValueFormatProperty); }
			set { SetValue(ValueFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets what the labels show: the splitter values (AutoScale), the data values
		/// (ChartData), the Labels texts under the points (CustomText; the splitter values while
		/// Labels is empty) or nothing (Empty).
		/// </summary>
		public LabelType LabelType
		{
			get { return (LabelType)GetValue(LabelTypeProperty); }
			set { SetValue(LabelTypeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the format string of the label values.
		/// </summary>
		public string LabelFormat
		{
			get { return (string)GetValue(LabelFormatProperty); }
			set { SetValue(LabelFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets the texts of CustomText labels.
		/// </summary>
		public StringCollection Labels
		{
			get { return (StringCollection)GetValue(LabelsProperty); }
			set { SetValue(LabelsProperty, value); }
		}

		/// <summary>
		/// Whether the labels show the Labels texts.
		/// </summary>
		internal bool HasLabelTexts
		{
			get { return LabelType == LabelType.CustomText && Labels != null && Labels.Count > 0; }
		}

		public double LabelRotationAngle
		{
			get { return (double)GetValue(LabelRotationAngleProperty); }
			set { SetValue(LabelRotationAngleProperty, value); }
		}

		public FontFamily LabelFontFamily
		{
			get { return (FontFamily)GetValue(LabelFontFamilyProperty); }
			set { SetValue(LabelFontFamilyProperty, value); }
		}

		public double LabelFontSize
		{
			get { return (double)GetValue(LabelFontSizeProperty); }
			set { SetValue(LabelFontSizeProperty, value); }
		}

		public FontStyle LabelFontStyle
		{
			get { return (FontStyle)GetValue(LabelFontStyleProperty); }
			set { SetValue(LabelFontStyleProperty, value); }
		}

		public FontWeight LabelFontWeight
		{
			get { return (FontWeight)GetValue(LabelFontWeightProperty); }
			set { SetValue(LabelFontWeightProperty, value); }
		}

		public Brush LabelStroke
		{
			get { return (Brush)GetValue(LabelStrokeProperty); }
			set { SetValue(LabelStrokeProperty, value); }
		}

		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		public Brush TitleStroke
		{
			get { return (Brush)GetValue(TitleStrokeProperty); }
			set { SetValue(TitleStrokeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the length of the tick marks at the splitter values.
		/// </summary>
		public double Tick
		{
			get { return (double)GetValue(TickProperty); }
			set { SetValue(TickProperty, value); }
		}
	}
}
