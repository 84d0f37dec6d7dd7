using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MindFusion.Charting.Silverlight
{
	/// <summary>
	/// Represents data series which is displayed in a pie chart.
	/// </summary>
	public class PieSeries : ChartSeries
	{
		/// <summary>
		/// Registers every dependency property once per type, before any instance can read them.
		/// Properties that change slice values, label text or the start angle report through
		/// OnDataChanged. OuterLabelOffset, DoughnutThickness, PieType and InnerLabelLocation
		/// report through OnAppearanceChanged.
		/// </summary>
		static PieSeries()
		{
			PropertyMetadata startAnglePropertyMetadata = new PropertyMetadata(
				0.0, new PropertyChangedCallback(OnDataChanged));
			StartAngleProperty = DependencyProperty.Register(
				"StartAngle",
				typeof(double),
				typeof(PieSeries),
				startAnglePropertyMetadata);

			// The constructor gives each PieSeries its own Data, label and detached-piece collections.
			PropertyMetadata dataPropertyMetadata = new PropertyMetadata(
				new DoubleCollection(), new PropertyChangedCallback(OnDataChanged));
			DataProperty = DependencyProperty.Register(
				"Data",
				typeof(DoubleCollection),
				typeof(PieSeries),
				dataPropertyMetadata);

			PropertyMetadata dataPathPropertyMetadata = new PropertyMetadata(
				string.Empty, new PropertyChangedCallback(OnDataChanged));
			DataPathProperty = DependencyProperty.Register(
				"DataPath",
				typeof(string),
				typeof(PieSeries),
				dataPathPropertyMetadata);

			PropertyMetadata outerLabelPropertyMetadata = new PropertyMetadata(
				new StringCollection(), new PropertyChangedCallback(OnDataChanged));
			OuterLabelProperty = DependencyProperty.Register(
				"OuterLabel",
				typeof(StringCollection),
				typeof(PieSeries),
				outerLabelPropertyMetadata);

			PropertyMetadata outerLabelPathPropertyMetadata = new PropertyMetadata(
				string.Empty, new PropertyChangedCallback(OnDataChanged));
			OuterLabelPathProperty = DependencyProperty.Register(
				"OuterLabelPath",
				typeof(string),
				typeof(PieSeries),
				outerLabelPathPropertyMetadata);

			PropertyMetadata innerLabelPropertyMetadata = new PropertyMetadata(
				new StringCollection(), new PropertyChangedCallback(OnDataChanged));
			InnerLabelProperty = DependencyProperty.Register(
				"InnerLabel",
				typeof(StringCollection),
				typeof(PieSeries),
				innerLabelPropertyMetadata);

			PropertyMetadata innerLabelPathPropertyMetadata = new PropertyMetadata(
				string.Empty, new PropertyChangedCallback(OnDataChanged));
			InnerLabelPathProperty = DependencyProperty.Register(
				"InnerLabelPath",
				typeof(string),
				typeof(PieSeries),
				innerLabelPathPropertyMetadata);

			PropertyMetadata innerLabelTypePropertyMetadata = new PropertyMetadata(
				LabelType.Empty, new PropertyChangedCallback(OnDataChanged));
			InnerLabelTypeProperty = DependencyProperty.Register(
				"InnerLabelType",
				typeof(LabelType),
				typeof(PieSeries),
				innerLabelTypePropertyMetadata);

			// Outer labels default to percentages and inner labels default to none.
			PropertyMetadata outerLabelTypePropertyMetadata = new PropertyMetadata(
				LabelType.Percents, new PropertyChangedCallback(OnDataChanged));
			OuterLabelTypeProperty = DependencyProperty.Register(
				"OuterLabelType",
				typeof(LabelType),
				typeof(PieSeries),
				outerLabelTypePropertyMetadata);

			OuterLabelOffsetProperty = DependencyProperty.Register(
				"OuterLabelOffset",
				typeof(double),
				typeof(PieSeries),
				new PropertyMetadata(5.0, new PropertyChangedCallback(OnAppearanceChanged)));

			PropertyMetadata detachedPiecesListPropertyMetadata = new PropertyMetadata(
				new DoubleCollection(),
				new PropertyChangedCallback(OnDataChanged));
			DetachedPiecesListProperty = DependencyProperty.Register(
				"DetachedPiecesList",
				typeof(DoubleCollection),
				typeof(PieSeries),
				detachedPiecesListPropertyMetadata);

			PropertyMetadata doughnutThicknessPropertyMetadata = new PropertyMetadata(
				0.75, new PropertyChangedCallback(OnAppearanceChanged));
			DoughnutThicknessProperty = DependencyProperty.Register(
				"DoughnutThickness",
				typeof(double),
				typeof(PieSeries),
				doughnutThicknessPropertyMetadata);

			PropertyMetadata pieTypePropertyMetadata = new PropertyMetadata(
				PieType.Doughnut2D, new PropertyChangedCallback(OnAppearanceChanged));
			PieTypeProperty = DependencyProperty.Register(
				"PieType",
				typeof(PieType),
				typeof(PieSeries),
				pieTypePropertyMetadata);

			InnerLabelLocationProperty = DependencyProperty.Register(
				"InnerLabelLocation",
				typeof(double),
				typeof(PieSeries),
				new PropertyMetadata(0.5, new PropertyChangedCallback(OnAppearanceChanged)));

			PropertyMetadata labelFormatPropertyMetadata = new PropertyMetadata(
				"N", new PropertyChangedCallback(OnDataChanged));
			LabelFormatProperty = DependencyProperty.Register(
				"LabelFormat",
				typeof(string),
				typeof(PieSeries),
				labelFormatPropertyMetadata);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PieSeries"/> class.
		/// </summary>
		public PieSeries()
			: base()
		{
			// All working lists start empty. Reset returns them to this same state.
			this.center = new Point(0.0, 0.0);
			this.detachedPieceValues = new List<double>();
			this.dataValues = new List<double>();
			this.pieceAngles = new List<double>();
			this.outerLabelTexts = new List<string>();
			this.innerLabelTexts = new List<string>();
			this.innerLabelBlocks = new List<TextBlock>();
			this.outerLabelBlocks = new List<TextBlock>();
			this.pieces = new List<PiePiece>();
			this.center = new Point(0.0, 0.0);
			Data = new DoubleCollection();
			InnerLabel = new StringCollection();
			OuterLabel = new StringCollection();
			DetachedPiecesList = new DoubleCollection();
		}

		/// <summary>
		/// Clears every derived list. The Collect and Build methods only append, so this must run
		/// before they fill the lists again.
		/// </summary>
		internal override void Reset()
		{
			base.Reset();

			this.detachedPieceValues.Clear();
			this.dataValues.Clear();
			this.pieceAngles.Clear();
			this.outerLabelTexts.Clear();
			this.innerLabelTexts.Clear();
			this.innerLabelBlocks.Clear();
			this.outerLabelBlocks.Clear();
			this.pieces.Clear();
			this.center = new Point(0.0, 0.0);
		}

		/// <summary>
		/// Each angle is the slice's share of 360 degrees, kept in dataValues order so
		/// pieceAngles[i] belongs to dataValues[i]. For example, values 1 and 3 sum to 4 and give
		/// angles 90 and 270. ParseData must fill dataValues first.
		/// </summary>
		internal void ComputePieceAngles()
		{
			this.pieceAngles.Clear();

			// An empty dataValues yields no angles. A zero sum makes each angle NaN (0/0) or
			// infinite under floating-point division.
			double dataSum = 0.0;
			double data;
			foreach (double item in this.dataValues)
			{
				data = (double)item;
				dataSum += data;
			}

			double angle;
			foreach (double item in this.dataValues)
			{
				data = (double)item;
				angle = data / dataSum;
				angle *= 360.0;

				this.pieceAngles.Add(angle);
			}
		}

		/// <summary>
		/// Appends the custom inner labels in their given order without clearing the list first.
		/// </summary>
		internal void CollectInnerLabelTexts()
		{
			object obj;
			foreach (string item in this.InnerLabel)
			{
				obj = (object)item;
				this.innerLabelTexts.Add(obj.ToString());
			}
		}

		/// <summary>
		/// Appends the custom outer labels in their given order without clearing the list first.
		/// </summary>
		internal void CollectOuterLabelTexts()
		{
			object obj;
			foreach (string item in this.OuterLabel)
			{
				obj = (object)item;
				this.outerLabelTexts.Add(obj.ToString());
			}
		}

		/// <summary>
		/// Appends one text per value in dataValues. A LabelType other than ChartData or Percents
		/// adds nothing.
		/// </summary>
		internal void BuildInnerLabels()
		{
			if (this.InnerLabelType == LabelType.ChartData)
			{
				foreach (double item in this.dataValues)
				{
					// Each value is formatted with LabelFormat, which defaults to "N".
					this.innerLabelTexts.Add(item.ToString(this.LabelFormat));
				}
			}
			else if (this.InnerLabelType == LabelType.Percents)
			{
				// Percent labels need the total first. A zero total gives NaN or infinite shares.
				double sum = 0.0;
				foreach (double item in this.dataValues)
				{
					sum += item;
				}

				foreach (double item in this.dataValues)
				{
					double angle = item / sum;
					angle *= 100;
					// The cast truncates toward zero, so values 1, 1, 1 each show 33 and the
					// labels add up to 99. "N" then adds group separators and two decimals under
					// the current culture, as in "33.00%".
					int iAngle = (int)angle;
					string angleStr = iAngle.ToString("N") + "%";

					this.innerLabelTexts.Add(angleStr);
				}
			}
		}

		/// <summary>
		/// Follows the same rules as BuildInnerLabels, but reads OuterLabelType and appends to
		/// outerLabelTexts.
		/// </summary>
		internal void BuildOuterLabels()
		{
			if (this.OuterLabelType == LabelType.ChartData)
			{
				foreach (double item in this.dataValues)
				{
					this.outerLabelTexts.Add(item.ToString(this.LabelFormat));
				}
			}
			else if (this.OuterLabelType == LabelType.Percents)
			{
				double sum = 0.0;
				foreach (double item in this.dataValues)
				{
					sum += item;
				}

				foreach (double item in this.dataValues)
				{
					double angle = item / sum;
					angle *= 100;
					// The cast truncates toward zero before formatting, as it does for inner
					// labels.
					string angleStr = ((int)angle).ToString("N") + "%";

					this.outerLabelTexts.Add(angleStr);
				}
			}
		}

		/// <summary>
		/// Clears first, so repeated calls do not duplicate entries. Each value makes a round trip
		/// through its string form.
		/// </summary>
		internal void ParseDetachedPieces()
		{
			this.detachedPieceValues.Clear();
			double newValue;
			foreach (double item in this.DetachedPiecesList)
			{
				try
				{
					// A value that throws while parsing is dropped without notice, so every later
					// entry moves down one index.
					newValue = double.Parse(item.ToString());
					this.detachedPieceValues.Add(newValue);
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Rebuilds dataValues from Data. It clears the list first, so it can run repeatedly.
		/// </summary>
		internal void ParseData()
		{
			this.dataValues.Clear();
			double newValue;
			foreach (double item in this.Data)
			{
				try
				{
					// A value that throws while parsing is dropped without notice. Later values
					// then shift down one index, and so do their angles and generated labels.
					newValue = double.Parse(item.ToString());
					this.dataValues.Add(newValue);
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Gets or sets the start angle of the chart.
		/// </summary>
		[Category("Appearance"), Description("Gets or sets the start angle of the chart.")]
		public double StartAngle
		{
			get
			{
				return (double)GetValue(StartAngleProperty);
			}
			set
			{
				SetValue(StartAngleProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the type of the chart.
		/// </summary>
		[Category("Appearance"), Description("Gets or sets the type of the chart.")]
		public PieType PieType
		{
			get
			{
				return (PieType)GetValue(PieTypeProperty);
			}
			set
			{
				SetValue(PieTypeProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the data for the chart.
		/// </summary>
		[Category("Data"), Description("Gets or sets the data for the chart.")]
		public DoubleCollection Data
		{
			get
			{
				return (DoubleCollection)GetValue(DataProperty);
			}

			set
			{
				SetValue(DataProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the path to the property used for retrieving the
		/// data for this series.
		/// </summary>
		[Category("Data"), Description("Gets or sets the path to the property used for retrieving the data for this series.")]
		public string DataPath
		{
			get
			{
				return (string)GetValue(DataPathProperty);
			}

			set
			{
				SetValue(DataPathProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets custom inner labels.
		/// </summary>
		[Category("Labels"), Description("Gets or sets custom inner labels.")]
		public StringCollection InnerLabel
		{
			get
			{
				return (StringCollection)GetValue(InnerLabelProperty);
			}

			set
			{
				SetValue(InnerLabelProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the path to the property of the DataSource used for retrieving
		/// custom inner labels.
		/// </summary>
		[Category("Labels"), Description("Gets or sets the path to the property of the DataSource used for retrieving custom inner labels.")]
		public string InnerLabelPath
		{
			get
			{
				return (string)GetValue(InnerLabelPathProperty);
			}

			set
			{
				SetValue(InnerLabelPathProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets custom outer labels.
		/// </summary>
		[Category("Labels"), Description("Gets or sets custom outer labels.")]
		public StringCollection OuterLabel
		{
			get
			{
				return (StringCollection)GetValue(OuterLabelProperty);
			}

			set
			{
				SetValue(OuterLabelProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the path to the property of the DataSource used for retrieving
		/// custom outer labels.
		/// </summary>
		[Category("Labels"), Description("Gets or sets the path to the property of the DataSource used for retrieving custom outer labels.")]
		public string OuterLabelPath
		{
			get
			{
				return (string)GetValue(OuterLabelPathProperty);
			}

			set
			{
				SetValue(OuterLabelPathProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the type of labels drawn outside pie pieces.
		/// </summary>
		[Category("Labels"), Description("Gets or sets the type of labels drawn outside pie pieces.")]
		public LabelType OuterLabelType
		{
			get
			{
				return (LabelType)GetValue(OuterLabelTypeProperty);
			}

			set
			{
				SetValue(OuterLabelTypeProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the offset of the outer label from the 
		/// edge of the pie.
		/// </summary>
		[Category("Appearance"), Description("Gets or sets the offset of the outer label from the edge of the pie.")]
		public double OuterLabelOffset
		{
			get
			{
				return (double)GetValue(OuterLabelOffsetProperty);
			}

			set
			{
				SetValue(OuterLabelOffsetProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the type of labels drawn inside pie pieces.
		/// </summary>
		[Category("Labels"), Description("Gets or sets the type of labels drawn inside pie pieces.")]
		public LabelType InnerLabelType
		{
			get
			{
				return (LabelType)GetValue(InnerLabelTypeProperty);
			}

			set
			{
				SetValue(InnerLabelTypeProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the position of detached pieces.
		/// </summary>
		[Category("Appearance"), Description("Gets or sets the position of detached pieces.")]
		public DoubleCollection DetachedPiecesList
		{
			get
			{
				return (DoubleCollection)GetValue(DetachedPiecesListProperty);
			}

			set
			{
				SetValue(DetachedPiecesListProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the thickness of the doughnut.
		/// </summary>
		[Category("Appearance"), Description("Gets or sets the thickness of the doughnut.")]
		public double DoughnutThickness
		{
			get
			{
				return (double)GetValue(DoughnutThicknessProperty);
			}

			set
			{
				SetValue(DoughnutThicknessProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the location of the inner label.
		/// </summary>
		[Category("Appearance"), Description("Gets or sets the location of the inner label.")]
		public double InnerLabelLocation
		{
			get
			{
				return (double)GetValue(InnerLabelLocationProperty);
			}

			set
			{
				SetValue(InnerLabelLocationProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the format of the labels.
		/// </summary>
		[Description("Gets or sets the format of the labels.")]
		public string LabelFormat
		{
			get
			{
				return (string)GetValue(LabelFormatProperty);
			}

			set
			{
				SetValue(LabelFormatProperty, value);
			}
		}

		/// <summary>
		/// Identifies the StartAngle dependency property.
		/// </summary>
		public static readonly DependencyProperty StartAngleProperty;

		/// <summary>
		/// Identifies the Data dependency property.
		/// </summary>
		public static readonly DependencyProperty DataProperty;

		/// <summary>
		/// Identifies the DataPath dependency property.
		/// </summary>
		public static readonly DependencyProperty DataPathProperty;

		/// <summary>
		/// Identifies the InnerLabel dependency property.
		/// </summary>
		public static readonly DependencyProperty InnerLabelProperty;

		/// <summary>
		/// Identifies the InnerLabelPath dependency property.
		/// </summary>
		public static readonly DependencyProperty InnerLabelPathProperty;

		/// <summary>
		/// Identifies the OuterLabel dependency property.
		/// </summary>
		public static readonly DependencyProperty OuterLabelProperty;

		/// <summary>
		/// Identifies the OuterLabelPath dependency property.
		/// </summary>
		public static readonly DependencyProperty OuterLabelPathProperty;

		/// <summary>
		/// Identifies the InnerLabelType dependency property.
		/// </summary>
		public static readonly DependencyProperty InnerLabelTypeProperty;

		/// <summary>
		/// Identifies the OuterLabelType dependency property.
		/// </summary>
		public static readonly DependencyProperty OuterLabelTypeProperty;

		/// <summary>
		/// Identifies the OuterLabelOffset dependency property.
		/// </summary>
		public static readonly DependencyProperty OuterLabelOffsetProperty;

		/// <summary>
		/// Identifies the DetachedPiecesList dependency property.
		/// </summary>
		public static readonly DependencyProperty DetachedPiecesListProperty;

		/// <summary>
		/// Identifies the DoughnutThickness dependency property.
		/// </summary>
		public static readonly DependencyProperty DoughnutThicknessProperty;

		/// <summary>
		/// Identifies the InnerLabelLocation dependency property.
		/// </summary>
		public static readonly DependencyProperty InnerLabelLocationProperty;

		/// <summary>
		/// Identifies the PieType dependency property.
		/// </summary>
		public static readonly DependencyProperty PieTypeProperty;

		/// <summary>
		/// Identifies the LabelFormat dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelFormatProperty;
		/// <summary>
		/// Working state derived from the dependency properties. Reset clears it.
		/// </summary>
		internal List<double> detachedPieceValues;
		internal List<double> dataValues;
		internal List<double> pieceAngles;
		internal List<string> outerLabelTexts;
		internal List<string> innerLabelTexts;
		internal Point center;
		internal List<TextBlock> innerLabelBlocks;
		internal List<TextBlock> outerLabelBlocks;
		internal List<PiePiece> pieces;
	}
}
