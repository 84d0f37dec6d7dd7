using System;
using System.Windows;
#if WPF
using System.Windows.Media;
#endif
#if SILVERLIGHT
using System.Windows.Media;
#endif

#if SILVERLIGHT
namespace MindFusion.Charting.Silverlight
#else
namespace MindFusion.Charting.WPF
#endif
{
	/// <exclude/>
	public class LegendItem : DependencyObject
	{
		public static readonly DependencyProperty LabelProperty =
			DependencyProperty.Register(
			"Label",
			typeof(Object),
			typeof(LegendItem),
			new PropertyMetadata(""));

		public static readonly DependencyProperty BrushProperty =
			DependencyProperty.Register(
			"Brush",
			typeof(Brush),
			typeof(LegendItem),
			new PropertyMetadata(new SolidColorBrush(Colors.Blue)));

		public static readonly DependencyProperty FontSizeProperty =
			DependencyProperty.Register(
			"FontSize",
			typeof(double),
			typeof(LegendItem),
			new PropertyMetadata(10.0));

		/// <summary>
		/// Initializes a new instance of the <see cref="LegendItem"/> class.
		/// </summary>
		public LegendItem()
		{
		}

		/// <summary>
		/// Gets or sets the brush used to fill the legend item bullet in a legend.
		/// </summary>
		/// <remarks>
		/// This is a dependency property. See <see href="http://msdn2.microsoft.com/en-us/library/ms752914.aspx">here</see>
		/// in the SDK for more information on dependency properties.
		/// </remarks>
		public Brush Brush
		{
			get { return (Brush)GetValue(LegendItem.BrushProperty); }
			set { SetValue(LegendItem.BrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the string displayed by a legend for a specific legend item.
		/// </summary>
		/// <remarks>
		/// This is a dependency property. See <see href="http://msdn2.microsoft.com/en-us/library/ms752914.aspx">here</see>
		/// in the SDK for more information on dependency properties.
		/// </remarks>
		public Object Label
		{
			get { return GetValue(LegendItem.LabelProperty); }
			set { SetValue(LegendItem.LabelProperty, value); }
		}


		/// <summary>
		/// Gets or sets the size of the font used to draw the legend items.
		/// </summary>
		/// <remarks>
		/// This is a dependency property. See <see href="http://msdn2.microsoft.com/en-us/library/ms752914.aspx">here</see>
		/// in the SDK for more information on dependency properties.
		/// </remarks>
		public double FontSize
		{
			get { return (double)GetValue(LegendItem.FontSizeProperty); }
			set { SetValue(LegendItem.FontSizeProperty, value); }
		}

	}
}
