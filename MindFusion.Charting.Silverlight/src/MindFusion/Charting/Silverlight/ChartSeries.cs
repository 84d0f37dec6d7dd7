using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using App.Charts;

namespace MindFusion.Charting.Silverlight
{
	/// <summary>
	/// The base of the chart series: brushes, stroke, label font and the effect shared by every
	/// shape of the series. Any change is reported through PropertyChanged, and the chart that
	/// holds the series lays itself out again.
	/// </summary>
	public class ChartSeries : DependencyObject, INotifyPropertyChanged
	{
		public ChartSeries()
		{
			// Each series gets its own lists, so brushes added to one never show up on another.
			Fills = new BrushCollection();
			Strokes = new BrushCollection();
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The slot of the series within a bar group, assigned by the bar chart's layout.
		/// </summary>
		internal int Index;

		/// <summary>
		/// Clears the state of the last layout.
		/// </summary>
		internal virtual void Reset()
		{
			Index = 0;
		}

		protected void OnPropertyChanged(string name)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>
		/// Called for data properties; the args carry no property when the change came from a
		/// collection, such as the annotations of a bar series.
		/// </summary>
		protected internal static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ChartSeries series = d as ChartSeries;
			if (series != null)
				series.OnPropertyChanged(e.Property != null ? e.Property.Name : null);
		}

		/// <summary>
		/// Appearance is applied while the chart lays out its shapes, so an appearance change
		/// lays the chart out again as well.
		/// </summary>
		protected internal static void OnAppearanceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			OnDataChanged(d, e);
		}

		private static DependencyProperty Register(string name, Type type, object defaultValue)
		{
			return DependencyProperty.Register(name, type, typeof(ChartSeries),
				new PropertyMetadata(defaultValue, OnAppearanceChanged));
		}

		/// <summary>
		/// The fill of element index; the list repeats when there are more elements than fills.
		/// </summary>
		internal Brush GetFill(int index)
		{
			return ChartUtilities.GetFill(Fills, index);
		}

		/// <summary>
		/// The stroke of element index; the list repeats when there are more elements than
		/// strokes.
		/// </summary>
		internal Brush GetStroke(int index)
		{
			return ChartUtilities.GetStroke(Strokes, index);
		}

		public static readonly DependencyProperty FillsProperty = Register("Fills", typeof(BrushCollection), null);
		public static readonly DependencyProperty StrokesProperty = Register("Strokes", typeof(BrushCollection), null);
		public static readonly DependencyProperty EffectProperty = Register("Effect", typeof(Effect), null);
		public static readonly DependencyProperty StrokeThicknessProperty = Register("StrokeThickness", typeof(double), 1.0);
		public static readonly DependencyProperty StrokeDashArrayProperty = Register("StrokeDashArray", typeof(DoubleCollection), null);
		public static readonly DependencyProperty StrokeDashCapProperty = Register("StrokeDashCap", typeof(PenLineCap), PenLineCap.Flat);
		public static readonly DependencyProperty StrokeDashOffsetProperty = Register("StrokeDashOffset", typeof(double), 0.0);
		public static readonly DependencyProperty StrokeEndLineCapProperty = Register("StrokeEndLineCap", typeof(PenLineCap), PenLineCap.Flat);
		public static readonly DependencyProperty StrokeStartLineCapProperty = Register("StrokeStartLineCap", typeof(PenLineCap), PenLineCap.Flat);
		public static readonly DependencyProperty StrokeLineJoinProperty = Register("StrokeLineJoin", typeof(PenLineJoin), PenLineJoin.Miter);
		public static readonly DependencyProperty StrokeMiterLimitProperty = Register("StrokeMiterLimit", typeof(double), 10.0);
		public static readonly DependencyProperty LabelFontFamilyProperty = Register("LabelFontFamily", typeof(FontFamily), new FontFamily("Verdana"));
		public static readonly DependencyProperty LabelFontSizeProperty = Register("LabelFontSize", typeof(double), 10.0);
		public static readonly DependencyProperty LabelFontStyleProperty = Register("LabelFontStyle", typeof(FontStyle), FontStyles.Normal);
		public static readonly DependencyProperty LabelFontWeightProperty = Register("LabelFontWeight", typeof(FontWeight), FontWeights.Normal);
		public static readonly DependencyProperty LabelForegroundProperty = Register("LabelForeground", typeof(Brush), new SolidColorBrush(Colors.Black));
		public static readonly DependencyProperty LabelBackgroundProperty = Register("LabelBackground", typeof(Brush), null);
		public static readonly DependencyProperty LabelBorderBrushProperty = Register("LabelBorderBrush", typeof(Brush), null);
		public static readonly DependencyProperty LabelBorderThicknessProperty = Register("LabelBorderThickness", typeof(Thickness), new Thickness(0));

		/// <summary>
		/// Gets or sets the fills of the series' elements.
		/// </summary>
		public BrushCollection Fills
		{
			get { return (BrushCollection)GetValue(FillsProperty); }
			set { SetValue(FillsProperty, value); }
		}

		/// <summary>
		/// Gets or sets the strokes of the series' elements.
		/// </summary>
		public BrushCollection Strokes
		{
			get { return (BrushCollection)GetValue(StrokesProperty); }
			set { SetValue(StrokesProperty, value); }
		}

		/// <summary>
		/// Gets or sets the effect applied to every shape and label of the series.
		/// </summary>
		public Effect Effect
		{
			get { return (Effect)GetValue(EffectProperty); }
			set { SetValue(EffectProperty, value); }
		}

		public double StrokeThickness
		{
			get { return (double)GetValue(StrokeThicknessProperty); }
			set { SetValue(StrokeThicknessProperty, value); }
		}

		public DoubleCollection StrokeDashArray
		{
			get { return (DoubleCollection)GetValue(StrokeDashArrayProperty); }
			set { SetValue(StrokeDashArrayProperty, value); }
		}

		public PenLineCap StrokeDashCap
		{
			get { return (PenLineCap)GetValue(StrokeDashCapProperty); }
			set { SetValue(StrokeDashCapProperty, value); }
		}

		public double StrokeDashOffset
		{
			get { return (double)GetValue(StrokeDashOffsetProperty); }
			set { SetValue(StrokeDashOffsetProperty, value); }
		}

		public PenLineCap StrokeEndLineCap
		{
			get { return (PenLineCap)GetValue(StrokeEndLineCapProperty); }
			set { SetValue(StrokeEndLineCapProperty, value); }
		}

		public PenLineCap StrokeStartLineCap
		{
			get { return (PenLineCap)GetValue(StrokeStartLineCapProperty); }
			set { SetValue(StrokeStartLineCapProperty, value); }
		}

		public PenLineJoin StrokeLineJoin
		{
			get { return (PenLineJoin)GetValue(StrokeLineJoinProperty); }
			set { SetValue(StrokeLineJoinProperty, value); }
		}

		public double StrokeMiterLimit
		{
			get { return (double)GetValue(StrokeMiterLimitProperty); }
			set { SetValue(StrokeMiterLimitProperty, value); }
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

		public Brush LabelForeground
		{
			get { return (Brush)GetValue(LabelForegroundProperty); }
			set { SetValue(LabelForegroundProperty, value); }
		}

		public Brush LabelBackground
		{
			get { return (Brush)GetValue(LabelBackgroundProperty); }
			set { SetValue(LabelBackgroundProperty, value); }
		}

		public Brush LabelBorderBrush
		{
			get { return (Brush)GetValue(LabelBorderBrushProperty); }
			set { SetValue(LabelBorderBrushProperty, value); }
		}

		public Thickness LabelBorderThickness
		{
			get { return (Thickness)GetValue(LabelBorderThicknessProperty); }
			set { SetValue(LabelBorderThicknessProperty, value); }
		}
	}
}
