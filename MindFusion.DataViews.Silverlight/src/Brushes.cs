using System.Windows.Media;

namespace MindFusion.DataViews.Silverlight
{
	public static class Brushes
	{
		/// <summary>
		/// A real transparent brush: a background of it still receives clicks, unlike null.
		/// </summary>
		public static Brush Transparent = new SolidColorBrush(Colors.Transparent);
		public static Brush LightGray = new SolidColorBrush(Colors.LightGray);
		public static Brush Black = new SolidColorBrush(Colors.Black);
		public static Brush Red = new SolidColorBrush(Colors.Red);
		public static Brush White = new SolidColorBrush(Colors.White);
	}

}
