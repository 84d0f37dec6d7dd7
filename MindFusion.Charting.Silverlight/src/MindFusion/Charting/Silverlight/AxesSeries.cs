using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using App.Charts;

namespace MindFusion.Charting.Silverlight
{
	/// <summary>
	/// A series drawn against a pair of axes. XData, X2Data, YData and Y2Data hold its values; the
	/// collections that hold data decide the axis pair it is drawn against.
	/// </summary>
	public class AxesSeries : ChartSeries
	{
		public AxesSeries()
		{
			// Each series gets its own collections, so values can be added without assigning a
			// collection first.
			XData = new DoubleCollection();
			X2Data = new DoubleCollection();
			YData = new DoubleCollection();
			Y2Data = new DoubleCollection();
		}

		/// <summary>
		/// The values of each axis for the current layout, read from the data collections.
		/// </summary>
		internal List<double> XValues = new List<double>();
		internal List<double> X2Values = new List<double>();
		internal List<double> YValues = new List<double>();
		internal List<double> Y2Values = new List<double>();

		internal List<double> xCrdRelativeToAxes
		{
			get { return XValues; }
		}

		internal List<double> xCoordinatesArray
		{
			get { return X2Values; }
		}

		internal List<double> yCrdRelativeToAxes
		{
			get { return YValues; }
		}

		internal List<double> y2CrdRelativeToAxes
		{
			get { return Y2Values; }
		}

		/// <summary>
		/// The number of points that have both of their values.
		/// </summary>
		internal int Capacity;

		internal AxisPairing ActiveAxes = AxisPairing.XY;

		internal override void Reset()
		{
			base.Reset();
			ClearCachedData();
		}

		internal virtual void ClearCachedData()
		{
			ResetData();
		}

		internal virtual void ResetData()
		{
			XValues.Clear();
			X2Values.Clear();
			YValues.Clear();
			Y2Values.Clear();
			Capacity = 0;
			ActiveAxes = AxisPairing.XY;
		}

		/// <summary>
		/// Reads the data collections into the value lists. The series is drawn against X2 when it
		/// has X2 values and no X values, and against Y2 likewise. When one of its two axes has no
		/// values, each point gets the category position (n + 1) times that axis' step, so that
		/// bars lie between the splitter lines.
		/// </summary>
		internal void LoadValues(double xStep, double yStep)
		{
			XValues.AddRange(XData);
			X2Values.AddRange(X2Data);
			YValues.AddRange(YData);
			Y2Values.AddRange(Y2Data);

			bool onX2 = XValues.Count == 0 && X2Values.Count > 0;
			bool onY2 = YValues.Count == 0 && Y2Values.Count > 0;
			if (onX2)
				ActiveAxes = onY2 ? AxisPairing.X2Y2 : AxisPairing.X2Y;
			else
				ActiveAxes = onY2 ? AxisPairing.XY2 : AxisPairing.XY;

			List<double> xs = onX2 ? X2Values : XValues;
			List<double> ys = onY2 ? Y2Values : YValues;
			if (xs.Count == 0)
			{
				for (int i = 0; i < ys.Count; i++)
					xs.Add((i + 1) * xStep);
			}
			else if (ys.Count == 0)
			{
				for (int i = 0; i < xs.Count; i++)
					ys.Add((i + 1) * yStep);
			}
			Capacity = Math.Min(xs.Count, ys.Count);
		}

		public static readonly DependencyProperty XDataProperty = RegisterData("XData");
		public static readonly DependencyProperty X2DataProperty = RegisterData("X2Data");
		public static readonly DependencyProperty YDataProperty = RegisterData("YData");
		public static readonly DependencyProperty Y2DataProperty = RegisterData("Y2Data");

		private static DependencyProperty RegisterData(string name)
		{
			return DependencyProperty.Register(name, typeof(DoubleCollection), typeof(AxesSeries),
				new PropertyMetadata(null, OnDataChanged));
		}

		/// <summary>
		/// Gets or sets the values of the series on the X axis.
		/// </summary>
		public DoubleCollection XData
		{
			get { return (DoubleCollection)GetValue(XDataProperty); }
			set { SetValue(XDataProperty, value); }
		}

		/// <summary>
		/// Gets or sets the values of the series on the secondary X axis.
		/// </summary>
		public DoubleCollection X2Data
		{
			get { return (DoubleCollection)GetValue(X2DataProperty); }
			set { SetValue(X2DataProperty, value); }
		}

		/// <summary>
		/// Gets or sets the values of the series on the Y axis.
		/// </summary>
		public DoubleCollection YData
		{
			get { return (DoubleCollection)GetValue(YDataProperty); }
			set { SetValue(YDataProperty, value); }
		}

		/// <summary>
		/// Gets or sets the values of the series on the secondary Y axis.
		/// </summary>
		public DoubleCollection Y2Data
		{
			get { return (DoubleCollection)GetValue(Y2DataProperty); }
			set { SetValue(Y2DataProperty, value); }
		}
	}
}
