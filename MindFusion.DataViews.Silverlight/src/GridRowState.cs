/*
 * Holds a row height as a dependency property so it can be bound or styled; the class is hidden
 * from editor browsing.
 */
using System.Windows;
using System.ComponentModel;

namespace MindFusion.DataViews.Silverlight
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GridRowState: DependencyObject
	{
		/// <summary>
		/// Defaults to 20 when no value is set.
		/// </summary>
		public static readonly DependencyProperty HeightProperty =
			DependencyProperty.Register("Height", typeof(double), typeof(GridRowState),
				new PropertyMetadata((double)20));

		public double Height
		{
			get { return (double)GetValue(HeightProperty); }
			set { SetValue(HeightProperty, value); }
		}
	}
}
