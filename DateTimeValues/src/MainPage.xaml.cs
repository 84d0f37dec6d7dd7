/*
 * Builds a profit/loss line chart with two dated series on separate horizontal axes. The
 * constructor first calls InitializeComponent, which loads MainPage.xaml and fills LineChart1 from
 * the named element. It then styles two series and supplies their dates as OLE Automation day
 * numbers. The primary X axis is configured for the first series' dates, the secondary X2 axis for
 * the second's, and the shared Y axis carries the amounts.
 */
namespace DateTimeValues
{
    using MindFusion.Charting.Silverlight;
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Effects;

    public class MainPage : UserControl
    {
        private Grid _LayoutRoot;
        private LineChart _LineChart1;
        private bool _contentLoaded;

        public MainPage()
        {
            // A single drop-shadow effect is created here and assigned to both series below.
            DropShadowEffect shadow = new DropShadowEffect();
            shadow.Opacity = 0.7;
            shadow.ShadowDepth = 3.0;
            // This must run before any use of LineChart1, since the property stays null until
            // InitializeComponent looks up the named element.
            this.InitializeComponent();
            this.LineChart1.Title = "Profit/Loss";
            this.LineChart1.TitleFontSize = 18.0;
            LineSeries series1 = new LineSeries();
            series1.Effect = shadow;
            this.LineChart1.Series.Add(series1);
            series1.Strokes.Add(new SolidColorBrush(Colors.Red));
            series1.StrokeThickness = 2.0;
            series1.ScatterType = ScatterType.Triangle;
            series1.ScatterSize = 12.0;
            series1.ScatterFills.Add(new SolidColorBrush(Color.FromArgb(255, 240, 190, 190)));
            series1.ScatterStrokes.Add(new SolidColorBrush(Colors.Red));
            // Alternating dash and gap lengths, here a long dash followed by a short gap.
            series1.StrokeDashArray = new DoubleCollection();
            series1.StrokeDashArray.Add(4.0);
            series1.StrokeDashArray.Add(1.0);
            // Each X value pairs by index with the Y value at the same position below, so both
            // lists hold eight entries; dates are converted with ToOADate because the collections
            // hold doubles.
            series1.XData.Clear();
            series1.XData.Add(new DateTime(2027, 3, 31).ToOADate());
            series1.XData.Add(new DateTime(2027, 4, 30).ToOADate());
            series1.XData.Add(new DateTime(2027, 5, 31).ToOADate());
            series1.XData.Add(new DateTime(2027, 6, 30).ToOADate());
            series1.XData.Add(new DateTime(2027, 7, 31).ToOADate());
            series1.XData.Add(new DateTime(2027, 8, 31).ToOADate());
            series1.XData.Add(new DateTime(2027, 9, 30).ToOADate());
            series1.XData.Add(new DateTime(2027, 10, 31).ToOADate());
            series1.YData = new DoubleCollection();
            series1.YData.Add(228.0);
            series1.YData.Add(213.0);
            series1.YData.Add(-34.0);
            series1.YData.Add(-56.0);
            series1.YData.Add(109.0);
            series1.YData.Add(-40.0);
            series1.YData.Add(-69.0);
            series1.YData.Add(38.0);
            LineSeries series2 = new LineSeries();
            series2.Effect = shadow;
            series2.Strokes.Add(new SolidColorBrush(Colors.Blue));
            series2.StrokeThickness = 2.0;
            series2.ScatterType = ScatterType.InvertedTriangle;
            series2.ScatterSize = 12.0;
            series2.ScatterFills.Add(new SolidColorBrush(Color.FromArgb(255, 190, 214, 242)));
            series2.ScatterStrokes.Add(new SolidColorBrush(Colors.Blue));
            // Four entries give a dash, gap, short dash, gap pattern, which sets this line apart
            // from the first series' plain dashes.
            series2.StrokeDashArray = new DoubleCollection();
            series2.StrokeDashArray.Add(3.0);
            series2.StrokeDashArray.Add(1.0);
            series2.StrokeDashArray.Add(0.5);
            series2.StrokeDashArray.Add(1.0);
            // Only X2Data is filled for this series, and its dates fall inside the range set on
            // X2AxisSettings below.
            series2.X2Data.Add(new DateTime(2028, 1, 15).ToOADate());
            series2.X2Data.Add(new DateTime(2028, 1, 31).ToOADate());
            series2.X2Data.Add(new DateTime(2028, 3, 10).ToOADate());
            series2.X2Data.Add(new DateTime(2028, 3, 31).ToOADate());
            series2.X2Data.Add(new DateTime(2028, 4, 10).ToOADate());
            series2.X2Data.Add(new DateTime(2028, 4, 25).ToOADate());
            series2.X2Data.Add(new DateTime(2028, 4, 30).ToOADate());
            series2.X2Data.Add(new DateTime(2028, 5, 2).ToOADate());
            series2.YData = new DoubleCollection();
            series2.YData.Add(128.0);
            series2.YData.Add(113.0);
            series2.YData.Add(134.0);
            series2.YData.Add(156.0);
            series2.YData.Add(-45.0);
            series2.YData.Add(109.0);
            series2.YData.Add(88.0);
            series2.YData.Add(-54.0);
            this.LineChart1.Series.Add(series2);
            // The axis bounds are OA day numbers in the same units as the series data, and
            // LabelFormat is a .NET date pattern giving the full month name and a two-digit day.
            this.LineChart1.X2AxisSettings.ValueFormat = ValueFormat.DateTime;
            DateTime x2Min = new DateTime(2028, 1, 1);
            DateTime x2Max = new DateTime(2028, 5, 7);
            this.LineChart1.X2AxisSettings.MinValue = x2Min.ToOADate();
            this.LineChart1.X2AxisSettings.MaxValue = x2Max.ToOADate();
            this.LineChart1.X2AxisSettings.LabelFormat = "MMMM dd";
            this.LineChart1.X2AxisSettings.LabelType = LabelType.CustomText;
            // Splits the range into eight steps: 1 Jan to 7 May 2028 is 127 days, since 2028 is a
            // leap year, so labels fall every 15.875 days.
            this.LineChart1.X2AxisSettings.Interval = (x2Max.ToOADate() - x2Min.ToOADate()) / 8.0;
            this.LineChart1.X2AxisSettings.LabelRotationAngle = 35.0;
            this.LineChart1.X2AxisSettings.Title = "";
            this.LineChart1.X2AxisSettings.Tick = 5.0;
            this.LineChart1.X2AxisSettings.Title = "2012";
            this.LineChart1.X2AxisSettings.LabelStroke = new SolidColorBrush(Colors.Blue);
            this.LineChart1.X2AxisSettings.TitleStroke = new SolidColorBrush(Colors.Blue);
            this.LineChart1.XAxisSettings.ValueFormat = ValueFormat.DateTime;
            DateTime xMin = new DateTime(2027, 3, 1);
            DateTime xMax = new DateTime(2027, 10, 31);
            this.LineChart1.XAxisSettings.MinValue = xMin.ToOADate();
            this.LineChart1.XAxisSettings.MaxValue = xMax.ToOADate();
            this.LineChart1.XAxisSettings.LabelFormat = "MMMM dd";
            this.LineChart1.XAxisSettings.LabelType = LabelType.CustomText;
            // Uses the same eight-way split for the primary axis: 1 Mar to 31 Oct 2027 is 244
            // days, giving an interval of 30.5 days, so labels land close to month boundaries.
            this.LineChart1.XAxisSettings.Interval = (xMax.ToOADate() - xMin.ToOADate()) / 8.0;
            this.LineChart1.XAxisSettings.LabelRotationAngle = 35.0;
            this.LineChart1.XAxisSettings.Title = "";
            this.LineChart1.XAxisSettings.Tick = 5.0;
            this.LineChart1.XAxisSettings.Title = "2011";
            this.LineChart1.XAxisSettings.LabelStroke = new SolidColorBrush(Colors.Red);
            this.LineChart1.XAxisSettings.TitleStroke = new SolidColorBrush(Colors.Red);
            // Both series share the Y axis; a step of 30 spans the data values, which run from -69
            // up to 228.
            this.LineChart1.YAxisSettings.Interval = 30.0;
            this.LineChart1.YAxisSettings.Title = "USD, in Mlns.";
        }

        internal virtual Grid LayoutRoot
        {
            [DebuggerNonUserCode]
            get
            {
                return this._LayoutRoot;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set
            {
                this._LayoutRoot = value;
            }
        }

        internal virtual LineChart LineChart1
        {
            [DebuggerNonUserCode]
            get
            {
                return this._LineChart1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set
            {
                this._LineChart1 = value;
            }
        }

        /// <summary>
        /// The _contentLoaded guard loads the XAML at most once per instance; the named-element
        /// lookups then back the LayoutRoot and LineChart1 properties.
        /// </summary>
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (!this._contentLoaded)
            {
                this._contentLoaded = true;
                Application.LoadComponent(this, new Uri("/DateTimeValues;component/MainPage.xaml", UriKind.Relative));
                this.LayoutRoot = (Grid)this.FindName("LayoutRoot");
                this.LineChart1 = (LineChart)this.FindName("LineChart1");
            }
        }
    }
}
