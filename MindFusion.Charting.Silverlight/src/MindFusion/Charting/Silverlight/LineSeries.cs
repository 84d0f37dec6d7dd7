using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using App.Charts;

namespace MindFusion.Charting.Silverlight
{
    /// <summary>
    ///  Represents a chart series whose elements are connected with one or more lines.
    /// </summary>
    public class LineSeries : AxesSeries
    {
        /// <summary>
        /// Each instance gets its own lists, so brushes and labels added to one series never show
        /// up on another. The registered default for both brush properties is null.
        /// </summary>
        public LineSeries()
        {
            ScatterStrokes = new BrushCollection();
            ScatterFills = new BrushCollection();
            Labels = new StringCollection();
        }

        /// <summary>
        /// The base data is reset first, and then every cache built from data points is emptied so
        /// that the next layout rebuilds labels, points, lines and markers from scratch.
        /// Coordinates goes back to XY on each reset.
        /// </summary>
        internal override void ResetData()
        {
            base.ResetData();

            LabelTexts.Clear();

            DataPoints.Clear();

            ScatterPoints.Clear();

            LinePoints.Clear();

            LabelBlocks.Clear();

            Scatters.Clear();

            Coordinates = AxisPairing.XY;
        }

        /// <summary>
        /// Texts come from Labels only when LabelPath is null or empty. When a path is set, this
        /// method adds nothing. The method appends without clearing, so calling it twice without a
        /// ResetData in between leaves each label in the list twice.
        /// </summary>
        internal void CopyLabelsToTexts()
        {
            if (string.IsNullOrEmpty(LabelPath))
            {
                foreach (var item in Labels)
                    LabelTexts.Add(item.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the labels drawn at data points.
        /// </summary>
        [Category("Labels")]
        [Description("Gets or sets the labels drawn at data points.")]
        public StringCollection Labels
        {
            get { return GetValue(LabelsProperty) as StringCollection; }
            set { SetValue(LabelsProperty, value); }
        }

		/// <summary>
		///  Identifies the Labels dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelsProperty =
            DependencyProperty.Register("Labels", typeof(StringCollection), typeof(LineSeries),
                new PropertyMetadata(new StringCollection(), OnDataChanged));

		/// <summary>
		/// Gets or sets the type of the line series.
		/// </summary>
		[Category("Appearance")]
		[Description("Gets or sets the type of the line series.")]
		public LineType LineType
		{
			get { return (LineType)GetValue(LineTypeProperty); }
			set { SetValue(LineTypeProperty, value); }
		}

		/// <summary>
		///  Identifies the LineType dependency property.
		/// </summary>
		public static readonly DependencyProperty LineTypeProperty =
            DependencyProperty.Register("LineType", typeof(LineType), typeof(LineSeries),
                new PropertyMetadata(LineType.Line, OnDataChanged));

		/// <summary>
        /// Gets or sets the path to the property of the DataSource used for retrieving custom labels.
        /// </summary>
        [Category("Labels")]
        [Description("Gets or sets the path to the property of the DataSource used for retrieving custom labels.")]
        public string LabelPath
        {
            get { return (string)GetValue(LabelPathProperty); }
            set { SetValue(LabelPathProperty, value); }
        }

		/// <summary>
		///  Identifies the LabelPath dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelPathProperty =
            DependencyProperty.Register("LabelPath", typeof(string), typeof(LineSeries),
                new PropertyMetadata(string.Empty, OnDataChanged));

		/// <summary>
        /// Gets or sets the type of the scatter for this series.
        /// </summary>
        [Category("Scatter")]
        [Description("Gets or sets the type of the scatter for this series.")]
        public ScatterType ScatterType
        {
            get
            {
                return (ScatterType)GetValue(ScatterTypeProperty);
            }
            set { SetValue(ScatterTypeProperty, value); }
        }

        /// <summary>
        ///  Identifies the ScatterType dependency property.
        /// </summary>
        public static readonly DependencyProperty ScatterTypeProperty =
            DependencyProperty.Register(
                "ScatterType", typeof(ScatterType),
                typeof(LineSeries),
                new PropertyMetadata(ScatterType.None, OnDataChanged));

        public static readonly DependencyProperty ScatterSizeProperty =
            DependencyProperty.Register(
                "ScatterSize", typeof(double), typeof(LineSeries),
                new PropertyMetadata(10.0, OnDataChanged));

        /// <summary>
        /// Gets or sets the size of the scatter for this series.
        /// </summary>
        [Category("Scatter")]
        [Description("Gets or sets the size of the scatter for this series.")]
        public double ScatterSize
        {
            get
            {
                return (double)GetValue(ScatterSizeProperty);
            }
            set { SetValue(ScatterSizeProperty, value); }
        }

        /// <summary>
        /// Gets a value that determines whether the series has no scatters.
        /// </summary>
       internal bool HasNoScatter
        {
            get { return (ScatterType == ScatterType.None); }
        }

		/// <summary>
		/// This property has no change callback, so changing the outline width does not by itself
		/// trigger a redraw.
		/// </summary>
		public static readonly DependencyProperty ScatterStrokeThicknessProperty =
            DependencyProperty.Register(
                "ScatterStrokeThickness", typeof(double), typeof(LineSeries),
                new PropertyMetadata(1.0));

        /// <summary>
        /// Gets or sets the stroke thickness of the scatters related to the series.
        /// </summary>
        public double ScatterStrokeThickness
        {
            get
            {
                return (double)GetValue(ScatterStrokeThicknessProperty);
            }
            set
            {
                SetValue(ScatterStrokeThicknessProperty, value);
            }
        }
        
		/// <summary>
        /// Gets a brush to use for the scatter fill.
		/// </summary>
        internal Brush GetFillBrush(int index)
        {
            return GetFillBrush(index, 150);
        }

        /// <summary>
        /// Gets a brush to use for the scatter fill.
        /// </summary>
        internal Brush GetFillBrush(int index, byte opacity)
        {
            // Fill lookup prefers the fill list and falls back to the stroke list, so a series
            // with only strokes set still gets filled markers in matching colours. A negative
            // index skips both lists and yields the default brush.
            var fills = FillBrushes.ToArray();
            // Brushes repeat in order: with three fills, indexes 0, 3 and 6 all get fills[0], and
            // index 4 gets fills[1].
            if (index >= 0 && fills.Length > 0)
                return fills[index % fills.Length];

            var strokes = StrokeBrushes.ToArray();
            if (index >= 0 && strokes.Length > 0)
            {
                return strokes[index % strokes.Length];
            }

            // The opacity byte applies only to this default brush; brushes taken from either list
            // are returned as they are. The one-argument overload passes 150, which is about 59%
            // of 255.
            return new SolidColorBrush(Color.FromArgb(opacity, 135, 206, 250));
        }

        /// <summary>
        /// Gets a brush to use for the scatter stroke.
        /// </summary>
        internal Brush GetStrokeBrush(int index)
        {
            // Stroke lookup is the mirror of fill lookup: it takes strokes first, then fills, then
            // a dark default. A marker with no stroke list is therefore outlined in its own fill
            // colour.
            var strokes = StrokeBrushes.ToArray();
            if (index >= 0 && strokes.Length > 0)
            {
                return strokes[index % strokes.Length];
            }

            var fills = FillBrushes.ToArray();
            if (index >= 0 && fills.Length > 0)
                return fills[index % fills.Length];

            return new SolidColorBrush(Color.FromArgb(255, 50, 50, 50));
        }

        internal IEnumerable<Brush> StrokeBrushes
        {
            // A non-empty ScatterStrokes always wins over ScatterStrokesSource, and the source is
            // read only while the direct list is empty. When both are empty or the source is null,
            // the empty direct list comes back, and the brush lookups then fall through to their
            // defaults.
            get { return (ScatterStrokes.Count > 0) ? ScatterStrokes : (ScatterStrokesSource != null ? ScatterStrokesSource : ScatterStrokes); }
        }

        /// <summary>
        /// Gets or sets the strokes for the series.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the strokes for the series.")]
        public BrushCollection ScatterStrokes
        {
            get { return (BrushCollection)GetValue(ScatterStrokesProperty); }
            set { SetValue(ScatterStrokesProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref='ScatterStrokes'/> dependency property.
        /// </summary>
        private static readonly DependencyProperty ScatterStrokesProperty =
            DependencyProperty.Register("ScatterStrokes", typeof(BrushCollection), typeof(LineSeries),
                new PropertyMetadata(null, OnAppearanceChanged));

        /// <summary>
        /// Gets or sets the list of strokes used for the current series.
        /// </summary>
        /// <remarks>
        /// Use this property for databinding scenarios. Changes to this list will not
        /// affect the series. Use <see cref="LineSeries.ScatterStrokes ScatterStrokes"/>
        /// property to directly interact with the list of strokes.
        /// </remarks>
        [Browsable(false)]
        public BrushCollection ScatterStrokesSource
        {
            get { return (BrushCollection)GetValue(ScatterStrokesSourceProperty); }
            set { SetValue(ScatterStrokesSourceProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref='ScatterStrokesSource'/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScatterStrokesSourceProperty =
            DependencyProperty.Register(
                "ScatterStrokesSource", typeof(BrushCollection), typeof(LineSeries),
                new PropertyMetadata(null, OnScatterStrokesSourceChanged));

        /// <summary>
        /// The callback acts only when the owner is a LineSeries; for any other object it does
        /// nothing.
        /// </summary>
        private static void OnScatterStrokesSourceChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var series = d as LineSeries;
            if (series != null)
            {
                series.OnScatterStrokesCollectionChanged(
                    e.OldValue as BrushCollection,
                    e.NewValue as BrushCollection);
            }
        }

        /// <summary>
        /// The handler is moved from the old list to the new one so that edits to the new list
        /// raise a ScatterStrokes change, and the old list stops notifying once it is replaced. A
        /// null or non-notifying list is simply skipped. The change is raised once here because the
        /// whole list has been swapped.
        /// </summary>
        private void OnScatterStrokesCollectionChanged(
            BrushCollection oldCollection,
            BrushCollection newCollection)
        {
            // The unhook happens before the hook, so assigning the same list again leaves exactly
            // one subscription.
            var oldNotifier = oldCollection as INotifyCollectionChanged;
            if (oldNotifier != null)
                oldNotifier.CollectionChanged -= OnScatterStrokesChanged;

            var newNotifier = newCollection as INotifyCollectionChanged;
            if (newNotifier != null)
                newNotifier.CollectionChanged += OnScatterStrokesChanged;

            OnPropertyChanged("ScatterStrokes");
        }

        /// <summary>
        /// Adding, removing or replacing a brush in the bound source is reported as a
        /// ScatterStrokes change, which triggers a redraw.
        /// </summary>
        private void OnScatterStrokesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("ScatterStrokes");
        }

        private void OnScatterStrokesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("ScatterStrokes");
        }

        internal IEnumerable<Brush> FillBrushes
        {
            // This uses the same precedence as StrokeBrushes. A bound ScatterFillsSource has no
            // effect while ScatterFills holds any brush.
            get { return ScatterFills.Count > 0 ? ScatterFills : (ScatterFillsSource != null ? ScatterFillsSource : ScatterFills); }
        }

        /// <summary>
        /// Gets or sets the fills for the series.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the strokes for the series.")]
        public BrushCollection ScatterFills
        {
            get { return (BrushCollection)GetValue(ScatterFillsProperty); }
            set { SetValue(ScatterFillsProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref='ScatterFills'/> dependency property.
        /// </summary>
        private static readonly DependencyProperty ScatterFillsProperty =
            DependencyProperty.Register("ScatterFills", typeof(BrushCollection), typeof(LineSeries),
                new PropertyMetadata(null, OnAppearanceChanged));

        /// <summary>
        /// Gets or sets the list of fills used for the current series.
        /// </summary>
        /// <remarks>
        /// Use this property for databinding scenarios. Changes to this list will not
        /// affect the series. Use <see cref="LineSeries.ScatterFills ScatterFills"/>
        /// property to directly interact with the list of fills.
        /// </remarks>
        [Browsable(false)]
        public BrushCollection ScatterFillsSource
        {
            get { return (BrushCollection)GetValue(ScatterFillsSourceProperty); }
            set { SetValue(ScatterFillsSourceProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref='ScatterFillsSource'/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScatterFillsSourceProperty =
            DependencyProperty.Register(
                "ScatterFillsSource", typeof(BrushCollection), typeof(LineSeries),
                new PropertyMetadata(null, OnScatterFillsSourceChanged));

        private static void OnScatterFillsSourceChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var series = d as LineSeries;
            if (series != null)
            {
                series.OnScatterFillsCollectionChanged(
                    e.OldValue as BrushCollection,
                    e.NewValue as BrushCollection);
            }
        }

        /// <summary>
        /// This works the same way as the stroke-source handler. It moves the collection
        /// subscription to the new fills list and raises a ScatterFills change.
        /// </summary>
        private void OnScatterFillsCollectionChanged(
            BrushCollection oldCollection,
            BrushCollection newCollection)
        {
            var oldNotifier = oldCollection as INotifyCollectionChanged;
            if (oldNotifier != null)
                oldNotifier.CollectionChanged -= OnScatterFillsChanged;

            var newNotifier = newCollection as INotifyCollectionChanged;
            if (newNotifier != null)
                newNotifier.CollectionChanged += OnScatterFillsChanged;

            OnPropertyChanged("ScatterFills");
        }

        private void OnScatterFillsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("ScatterFills");
        }

        private void OnScatterFillsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("ScatterFills");
        }

        /// <summary>
        /// The lists below are layout caches and are rebuilt after every ResetData. Positions in
        /// LabelTexts match positions in the Labels collection in the order they were copied.
        /// </summary>
        internal List<string> LabelTexts = new List<string>();

        internal List<Point> DataPoints = new List<Point>();

        internal List<Point> ScatterPoints = new List<Point>();

        internal PointCollection LinePoints = new PointCollection();

        /// <summary>
        /// The XY pairing is restored by ResetData as well as set here, so each layout pass starts
        /// from XY.
        /// </summary>
        internal AxisPairing Coordinates = AxisPairing.XY;

        internal List<TextBlock> LabelBlocks = new List<TextBlock>();

        internal List<Scatter> Scatters = new List<Scatter>();
    }
}
